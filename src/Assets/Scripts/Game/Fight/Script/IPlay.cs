/// <summary>
/// 战斗回放的一步
/// </summary>
public interface IPlay
{
    void Play();
}
