/// <summary>
/// One user level: the exp it takes to pass it and the rewards for reaching it.
/// </summary>
public class LevelData
{
    public int level;
    public int exp;
    public int addPlaneNum;
    public decimal coinNum;
    public int diamondNum;

    public LevelData(int level, int exp, int addPlaneNum, decimal coinNum, int diamondNum)
    {
        this.level = level;
        this.exp = exp;
        this.addPlaneNum = addPlaneNum;
        this.coinNum = coinNum;
        this.diamondNum = diamondNum;
    }
}
