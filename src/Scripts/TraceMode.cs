/// <summary>
/// 弾の軌道（FIXED: 初期位置からの直線、TRACE: 自身の向きに移動）
/// </summary>
public enum TraceMode
{
    FIXED,
    TRACE
}
