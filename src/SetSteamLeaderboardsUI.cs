/*
 * Lists leaderboard entries as scoreBar rows under scrollView, one row per SetLeaderboards call;
 * enabling the object first removes all existing rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSteamLeaderboardsUI : MonoBehaviour
{

    [SerializeField]
    private GameObject scoreBar;

    [SerializeField]
    private GameObject scrollView;

    private void Start()
    {
        if (scoreBar == null)
        {
            Debug.LogWarning("ScoreBar prefab not set in the inspector. Please do on the " + name + " object");
        }
    }

    public void SetLeaderboards(SteamRankingModel steamRankingModel)
    {
        GameObject obj = Instantiate(scoreBar, scrollView.transform);
        obj.GetComponent<SetScoreBarUI>().SetScoreBar(steamRankingModel);
    }

    public void Reset()
    {
        foreach (Transform t in scrollView.transform)
        {
            // Destroy is deferred to the end of the frame, so the child list stays the same while
            // this loop walks it.
            Destroy(t.gameObject);
        }
    }

    void OnEnable()
    {
        Reset();
    }

}
