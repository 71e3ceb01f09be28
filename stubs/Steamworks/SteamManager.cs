// Stand-in for the Steam client's SteamManager component: the level's SteamManager object carries
// it, and it hands the Steam calls' results on each frame.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private void Update()
    {
        SteamAPI.RunCallbacks();
    }
}
