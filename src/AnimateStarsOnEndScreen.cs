using System.Collections;
using UnityEngine;

/// <summary>
///     This script animates stars on the end screen in a period, with different sound at each star.
/// </summary>
public class AnimateStarsOnEndScreen : MonoBehaviour
{
    // Strings used for comparison
    private const string GLOBAL_UI = "__GLOBAL UI__";

    private const string START_ANIMATION = "StartAnimation";
    [SerializeField] private Animator star1;
    [SerializeField] private Animator star2;
    [SerializeField] private Animator star3;
    [SerializeField] private Resource resource;
    [SerializeField] private AudioSource starSound;
    private const float pitchMultiplier = 0.35f;

    // Use this for initialization
    private void Start()
    {
        // Always replaces any Resource set in the inspector with the one found on the global UI
        // object.
        resource = GameObject.Find(GLOBAL_UI).GetComponent<Resource>();

        if (star1 == null || star2 == null || star3 == null)
        {
            Debug.LogWarning("Star1, star2 or star3 not set in the inspector on the " + name + " object!!");
        }
    }

    private void OnEnable()
    {
        // Restarts every time the screen is enabled; OnDisable hides the stars so each showing
        // begins with none visible.
        StartCoroutine(AnimateStars());
    }

    private void OnDisable()
    {
        star1.gameObject.SetActive(false);
        star2.gameObject.SetActive(false);
        star3.gameObject.SetActive(false);
    }

    private IEnumerator AnimateStars()
    {
        // Wait before spawning first star
        yield return new WaitForSeconds(2.5f);

        // The first star is always shown, whatever the star count.
        star1.gameObject.SetActive(true);
        star1.Play(START_ANIMATION);
        starSound.pitch = 1f;
        starSound.Play();

        // Spawns star 2 if user have reached it
        if (resource.GetNumberOfStars() > 1)
        {
            // Waiting one clip length lets each star sound finish before the next one plays.
            yield return new WaitForSeconds(starSound.clip.length);
            star2.gameObject.SetActive(true);
            star2.Play(START_ANIMATION);
            // Pitch rises by 0.35 per star: 1, 1.35, then 1.7.
            starSound.pitch = 1f + pitchMultiplier;
            starSound.Play();
        }

        // Spawns star 3 if user have reached it
        if (resource.GetNumberOfStars() > 2)
        {
            yield return new WaitForSeconds(starSound.clip.length);
            star3.gameObject.SetActive(true);
            star3.Play(START_ANIMATION);
            starSound.pitch = 1f + pitchMultiplier * 2;
            starSound.Play();
        }
    }
}
