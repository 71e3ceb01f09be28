/*
 * Explains the star rules on a menu: one star for finishing, and two or three for ending with at
 * least the current level's money thresholds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SetStarRatingOnMenu : MonoBehaviour
{
    [SerializeField]
    private LevelSettings ls;

    [SerializeField]
    private Text star1Text;

    [SerializeField]
    private Text star2Text;

    [SerializeField]
    private Text star3Text;

    private const string LEVEL_SETTINGS_FOLDER = "Level Settings/Level";

    private void Awake()
    {
        // For build index 3 this loads "Level Settings/Level3" from Resources, replacing any
        // inspector value; the asset must exist before Start reads it.
        ls = Resources.Load<LevelSettings>(LEVEL_SETTINGS_FOLDER + SceneManager.GetActiveScene().buildIndex);
    }

    private void Start()
    {
        SetText();

    }

    private void SetText()
    {
        star1Text.text = "= finish level";
        star2Text.text = "= have $" + ls.Star2Requirement + " left or more";
        star3Text.text = "= have $" + ls.Star3Requirement + " left or more";
    }
}
