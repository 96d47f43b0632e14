/// <summary>
/// GameFight.Status 的取值：0 等待，1 播放
/// </summary>
public enum EnumStatus
{
    WAITING,
    PLAYING
}
