/// <summary>
/// Videos watched today for each reward; they start again at 0 on a new day.
/// </summary>
public class PlayerNewDayData
{
    public int videoGetGold;
    public int videoGetDiamond;
    public int videoGetMoves;
    public int videoGetEnergy;
}
