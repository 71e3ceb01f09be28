/*
 * Fills one leaderboard row's three Text fields with a ranking entry's position, player name and
 * score; SetSteamLeaderboardsUI calls it for each row it creates.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetScoreBarUI : MonoBehaviour
{
    [SerializeField]
    private Text textfieldNumber;

    [SerializeField]
    private Text textfieldName;

    [SerializeField]
    private Text textfieldScore;

    public void SetScoreBar(SteamRankingModel steamRankingModel)
    {
        textfieldNumber.text = steamRankingModel.GetPosition().ToString();
        textfieldName.text = steamRankingModel.GetSteamName();
        textfieldScore.text = steamRankingModel.GetScore().ToString();
    }
}
