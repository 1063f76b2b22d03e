/// <summary>
/// 画面外に出た弾を消す条件
/// </summary>
public enum DestroyMode
{
    BOTH,
    UPPER,
    DOWNER
}
