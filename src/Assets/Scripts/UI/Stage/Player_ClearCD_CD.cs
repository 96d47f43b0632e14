namespace Kernel.GameFight
{
    /// <summary>
    /// Player_ClearCD 的 _cdType
    /// </summary>
    public enum Player_ClearCD_CD
    {
        Slavery = 4
    }
}
