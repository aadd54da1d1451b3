/// <summary>
/// Plain holder for a kill count and a score, both ints.
/// </summary>
public class RankInformation
{
    public int killArmyNum;
    public int score;
}
