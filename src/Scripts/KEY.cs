/// <summary>
/// PlayerPrefsのキー（名前をそのままキーに使う）
/// </summary>
public enum KEY
{
    CLEAR_SEQUENCE
}
