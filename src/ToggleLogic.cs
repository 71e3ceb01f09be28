/*
 * Keeps the friends-only toggle state in PlayerPrefs under a fixed key as 1 or 0, and sets the
 * toggle back from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleLogic : MonoBehaviour 
{
    [SerializeField]
    private Toggle friendsToggle;

    private const string TOGGLE_TEXT = "Toggle";


    public void SaveTogglePreference()
    {
        //playerPrefs doesn't support bool so we'll use 0 or 1 instead.
        if(friendsToggle.isOn)
        {
            PlayerPrefs.SetInt(TOGGLE_TEXT, 1);
        }
        else
        {
            PlayerPrefs.SetInt(TOGGLE_TEXT, 0);
        }
    }   

    public int GetTogglePreference()
    {
        // GetInt returns 0 for a key never saved, so the toggle starts off on the first run.
        return PlayerPrefs.GetInt(TOGGLE_TEXT);
    }

    public void SetFriendsToggle()
    {
        if(GetTogglePreference() == 1)
        {
            friendsToggle.isOn = true;
        }
        else
        {
            friendsToggle.isOn = false;
        }
    }

    public Toggle GetToggle()
    {
        return friendsToggle;
    }
}
