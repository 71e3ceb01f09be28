using UnityEngine;

/// <summary>
///     The money a level asks to be left for the second and the third star.
/// </summary>
public class LevelSettings : ScriptableObject
{
    public int Star2Requirement;
    public int Star3Requirement;
}
