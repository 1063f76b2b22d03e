/// <summary>
/// 当たった弾を消すか（SINGLE）残すか（STAY）
/// </summary>
public enum CollisionType
{
    STAY,
    SINGLE
}
