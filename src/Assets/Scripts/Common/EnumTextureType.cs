/// <summary>
/// 图片类型（对应 Texture 下的目录）
/// </summary>
public enum EnumTextureType
{
    BG,
    TitleWord,
    BtnWord,
    Icon,
    BackGround
}
