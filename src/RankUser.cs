/// <summary>
/// One player's best time on a nation, as selectNationRecords returns it.
/// </summary>
public class RankUser
{
    public string userId;
    public string name;
    public double clearTime;
    public int recordIndex;     // 서버의 기록 배열 안의 위치
    public bool isReplay;
    public string nation;

    public RankUser(string userId, string name, double clearTime, int recordIndex, bool isReplay, string nation)
    {
        this.userId = userId;
        this.name = name;
        this.clearTime = clearTime;
        this.recordIndex = recordIndex;
        this.isReplay = isReplay;
        this.nation = nation;
    }
}
