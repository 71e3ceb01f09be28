/// <summary>
///     One leaderboard row: the player's name, position and score.
/// </summary>
public class SteamRankingModel
{
    private string steamName;
    private int position;
    private int score;

    public SteamRankingModel(string steamName, int position, int score)
    {
        this.steamName = steamName;
        this.position = position;
        this.score = score;
    }

    public string GetSteamName()
    {
        return steamName;
    }

    public int GetPosition()
    {
        return position;
    }

    public int GetScore()
    {
        return score;
    }
}
