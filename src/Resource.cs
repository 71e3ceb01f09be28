/*
 * Tracks the player's building money: it starts at startAmount, DetractResource and AddResource
 * change it, and each change raises OnValueChange and, when an AnimateResource sits on the same
 * object, animates the amount. The money left doubles as the score, and GetNumberOfStars grades it
 * into one to three stars against the LevelSettings that Awake loads by the active scene's build
 * index. DetractResource does not check the balance itself, so callers ask CanDetractAmount first.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
///     Holds the money the player builds with; the money left is the score.
/// </summary>
public class Resource : MonoBehaviour
{
    [SerializeField] private int startAmount = 1000;

    public UnityEvent OnValueChange = new UnityEvent();

    private int currentAmount;
    private LevelSettings levelSettings;
    private AnimateResource animateResource;

    /// <summary>
    /// With build index 1 the path becomes "Level Settings/Level1".
    /// </summary>
    private const string LEVEL_SETTINGS_FOLDER = "Level Settings/Level";

    private void Awake()
    {
        currentAmount = startAmount;
        animateResource = GetComponent<AnimateResource>();
        // Loaded the same way as SetStarRatingOnMenu does, from the active scene's build index.
        levelSettings = Resources.Load<LevelSettings>(LEVEL_SETTINGS_FOLDER + SceneManager.GetActiveScene().buildIndex);
        if (animateResource == null || levelSettings == null)
        {
            Debug.LogWarning("AnimateResource or the level settings are missing for the " + name + " object!");
        }
    }

    public int GetStartAmount()
    {
        return startAmount;
    }

    public int GetCurrentAmount()
    {
        return currentAmount;
    }

    public int GetScore()
    {
        return currentAmount;
    }

    public bool CanDetractAmount(int amount)
    {
        return currentAmount >= amount;
    }

    public void DetractResource(int amount)
    {
        currentAmount -= amount;
        ChangeValue(amount, true);
    }

    public void AddResource(int amount)
    {
        currentAmount += amount;
        ChangeValue(amount, false);
    }

    private void ChangeValue(int amount, bool detracted)
    {
        // Listeners run after currentAmount is updated, so they read the new value.
        OnValueChange.Invoke();
        if (animateResource != null)
        {
            animateResource.AnimateText(amount, detracted);
        }
    }

    /// <summary>
    ///     3 stars at or above Star3Requirement, 2 at or above Star2Requirement, else 1.
    /// </summary>
    public int GetNumberOfStars()
    {
        // Three stars are checked first, so with requirements of 500 and 300 a score of 600 gets 3
        // and a score of 400 gets 2.
        if (currentAmount >= levelSettings.Star3Requirement)
        {
            return 3;
        }
        if (currentAmount >= levelSettings.Star2Requirement)
        {
            return 2;
        }
        return 1;
    }
}
