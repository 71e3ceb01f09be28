using UnityEngine;

/// <summary>
///     The name that the menu shows for a set of levels.
/// </summary>
public class MenuDifficultyAndSettings : ScriptableObject
{
    public string NameOfLevels;
}
