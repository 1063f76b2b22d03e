/// <summary>
/// 攻撃の種類（ECSTACYはオーラで回収、それ以外はダメージ）
/// </summary>
public enum AttackType
{
    HURT,
    HOT,
    COLD,
    ELECTRIC,
    ARROW,
    ECSTACY
}
