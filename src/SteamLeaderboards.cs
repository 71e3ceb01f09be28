/*
 * Uploads the current scene's score to a Steam leaderboard and shows nearby entries in a UI list.
 * Start allows Steam calls only when an object named SteamManager exists. If the serialized
 * references are also set, it restores the friends toggle and asks Steam to find or create the
 * scene's board, and OnLeaderboardFindResult stores the board's handle and marks it ready. When
 * finishEvent fires, UpdateScore uploads the Resource score, and the upload callback downloads
 * entries from friends or globally depending on the toggle. Flipping the toggle clears the list,
 * downloads again and saves the choice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections.Generic;  

using Steamworks;

public class SteamLeaderboards : MonoBehaviour 
{
    [SerializeField]
    private Resource resource;
    [SerializeField]
    private SetSteamLeaderboardsUI steamLeaderboardsUI;
    [SerializeField]
    private ToggleLogic tLogic;
    [SerializeField]
    private EventObject finishEvent;

    private const string LOWEST_BUDGET = " - Lowest Budget";
    /// <summary>
    /// Both names are looked up by GameObject name in Start, so renaming those scene objects
    /// changes whether Steam is used and where Resource comes from.
    /// </summary>
    private const string STEAM_MANAGER = "SteamManager";
    private const string GLOBAL_UI = "__GLOBAL UI__";

	/// <summary>
	/// Keep-best makes Steam replace a stored score only with a better one under the board's sort,
	/// and the board is created descending, so a higher upload wins.
	/// </summary>
	private const ELeaderboardUploadScoreMethod s_leaderboardMethod = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;

    /// <summary>
    /// Assigned in OnLeaderboardFindResult even when the lookup failed.
    /// </summary>
    private SteamLeaderboard_t currentLeaderboard;
    /// <summary>
    /// Set only once the find-or-create call returns a board; uploads before that are dropped
    /// rather than queued.
    /// </summary>
    private bool s_initialized = false;
    /// <summary>
    /// Gates both uploads and downloads, and is set only in Start from whether the SteamManager
    /// object exists.
    /// </summary>
    private bool canUpload = false;

	/// <summary>
	/// Each CallResult routes the completion of one kind of async Steam call to its handler, and
	/// the same instance is re-Set for every new request of that kind.
	/// </summary>
	private CallResult<LeaderboardFindResult_t> m_findResult = new CallResult<LeaderboardFindResult_t>();
	private CallResult<LeaderboardScoreUploaded_t> m_uploadResult = new CallResult<LeaderboardScoreUploaded_t>();
    private CallResult<LeaderboardScoresDownloaded_t> leaderboardEntriesResult = new CallResult<LeaderboardScoresDownloaded_t>();

    private void OnEnable() 
    {
        // Added here and removed in OnDisable, so re-enabling the object does not stack duplicate
        // subscriptions.
        finishEvent.AddListener(UpdateScore);
        tLogic.GetToggle().onValueChanged.AddListener(OnToggleValueChanged);
    }
    
    private void OnDisable() 
    {
        finishEvent.RemoveListener(UpdateScore);
        tLogic.GetToggle().onValueChanged.RemoveListener(OnToggleValueChanged);  
    }

    private void OnToggleValueChanged(bool isOn)
    {
        ToggleChanged();
    }

    private void ToggleChanged()
    {
        // Clears the old rows first, because OnDataDownloaded only appends rows through
        // SetLeaderboards.
        steamLeaderboardsUI.Reset();
        DownloadSteamLeaderboards();
        tLogic.SaveTogglePreference();
    }

    void Start()
    {
        if (GameObject.Find(STEAM_MANAGER)!=null)
        {
            canUpload = true;
            // Overrides the serialized resource with the one on the global UI object.
            resource = GameObject.Find(GLOBAL_UI).GetComponent<Resource>();
            if(resource == null || steamLeaderboardsUI == null || tLogic == null)
            {
                Debug.LogWarning("Resource, steamLeaderboardsUI or tLogic is null, please drag the resource on the " + name + " object. Not uploading score to steam!!");
            }
            else
            {
                // Restores the saved friends or global choice before the board is requested, so
                // later downloads use it.
                tLogic.SetFriendsToggle();
                FindOrCreateLeaderboard();
            }
        }
        else
        {
            canUpload = false;
        }
    }

    public void UpdateScore()
    {
        // The panel is shown even when the upload is skipped.
        steamLeaderboardsUI.gameObject.SetActive(true);
        if(canUpload)
        {
            if (!s_initialized)
            {
                Debug.Log("Can't upload to the leaderboard because isn't loadded yet");
                return;
            }

            Debug.Log("uploading score(" + resource.GetScore() + ") to steam leaderboard(" + GetNameForLeaderboard() + ")");
            SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(currentLeaderboard, s_leaderboardMethod, resource.GetScore(), null, 0);
            // On completion OnLeaderboardUploadResult runs, and it in turn refreshes the list.
            m_uploadResult.Set(handle, OnLeaderboardUploadResult);
        }
    }

    public void DownloadSteamLeaderboards()
    {
        if(canUpload)
        {
            SteamAPICall_t handleDownloadScore;
            //show my current score and 4 players above.
            if(tLogic.GetToggle().isOn)
            {
                // The range -4 to 5 is relative to the user, so a user at global rank 20 gets
                // ranks 16 through 25.
                handleDownloadScore = SteamUserStats.DownloadLeaderboardEntries(currentLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, -4, 5);
            }
            else
            {
                handleDownloadScore = SteamUserStats.DownloadLeaderboardEntries(currentLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -4, 5);
            }
            leaderboardEntriesResult.Set(handleDownloadScore, OnDataDownloaded);
        }
    }
    
    void OnDataDownloaded(LeaderboardScoresDownloaded_t param, bool bIOFailure)
    {   
        // Entries are copied out of the downloaded handle by index, and a count of 0 gives an
        // empty array and adds no rows.
        LeaderboardEntry_t[] entries = new LeaderboardEntry_t[param.m_cEntryCount];

        for (int i = 0; i < param.m_cEntryCount; i++)
        {           
            SteamUserStats.GetDownloadedLeaderboardEntry(param.m_hSteamLeaderboardEntries, i, out entries[i], null, 0);
        }
        for (int i = 0; i < entries.Length; i++)
        {
            // Friends mode ranks by position in the returned order, so the third entry shows rank
            // 3, while global mode uses Steam's global rank.
            if(tLogic.GetToggle().isOn)
            {
                steamLeaderboardsUI.SetLeaderboards(new SteamRankingModel(SteamFriends.GetFriendPersonaName(entries[i].m_steamIDUser), (i+1), entries[i].m_nScore));
            }
            else
            {
                steamLeaderboardsUI.SetLeaderboards(new SteamRankingModel(SteamFriends.GetFriendPersonaName(entries[i].m_steamIDUser), entries[i].m_nGlobalRank, entries[i].m_nScore));
            }            
            
            SteamFriends.GetFriendPersonaName(entries[i].m_steamIDUser);
        }
    }


    //creates a new string that contains the currentLevelName +" - Lowest Budget" 
    private string GetNameForLeaderboard()
    {
        return SceneManager.GetActiveScene().name + LOWEST_BUDGET;
    }

    private void FindOrCreateLeaderboard()
	{
		// Creates the board if it is missing, with a descending sort and a plain numeric display.
		SteamAPICall_t handle = SteamUserStats.FindOrCreateLeaderboard(GetNameForLeaderboard(), ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
		m_findResult.Set(handle, OnLeaderboardFindResult);

        // Pumps Steam's callback queue once, one second later, so the pending find result can be
        // dispatched to OnLeaderboardFindResult.
        StartCoroutine(WaitForRunCallbacks());
	}

	private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool failure)
	{
        Debug.Log("STEAM LEADERBOARDS: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);

        currentLeaderboard = pCallback.m_hSteamLeaderboard;
		// The board counts as ready only when there was no IO failure and Steam reports a nonzero
		// found flag.
		s_initialized = !failure && pCallback.m_bLeaderboardFound != 0;
	}

    private void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
    {
        // The list is refreshed whatever the failure flag says.
        DownloadSteamLeaderboards();
        Debug.Log("STEAM LEADERBOARDS: failure - " + failure + " Completed - " + pCallback.m_bSuccess + " NewScore: " + pCallback.m_nGlobalRankNew + " Score " + pCallback.m_nScore + " HasChanged - " + pCallback.m_bScoreChanged);
    }

    System.Collections.IEnumerator WaitForRunCallbacks()
    {
        yield return new WaitForSeconds(1f);
        SteamAPI.RunCallbacks();                
    }
}
