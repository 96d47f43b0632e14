/// <summary>
/// 阵营（蜀8001、吴8002、魏8003、群8004）
/// </summary>
public enum CountryEnum
{
    None,
    Shu,
    Wu,
    Wei,
    Qun
}
