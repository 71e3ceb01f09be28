using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     Add to gameObject that have the text field for printing out results
///     Connect with Global prefab's UI scipts Resource script
///     Counts the score up from zero in the text field.
/// </summary>
public class AnimateScoreTextCounter : MonoBehaviour
{
    [SerializeField] private Text scoreText;
    [SerializeField] private Resource resource;
    [SerializeField] private AudioSource countingSound;

    // Strings used for comparison
    private const string GLOBAL_UI = "__GLOBAL UI__";
    private const string YOUR_SCORE = "Your score: ";

    private void Awake()
    {
        if (resource == null)
        {
            // Falls back to the named global UI object only when no Resource was assigned; if that
            // object is missing, Find returns null and this throws.
            resource = GameObject.Find(GLOBAL_UI).GetComponent<Resource>();
        }
    }

    private void OnEnable()
    {
        // Shows zero at once so the previous result is not visible during the delay below.
        scoreText.text = YOUR_SCORE + 0;
        StartCoroutine(CountScore(resource.GetScore()));
    }

    private IEnumerator CountScore(int score)
    {
        yield return new WaitForSeconds(1.4f);

        float tempScore = 0;
        float from = 0f;
        var timer = 0f;

        // With a score of zero or less the count-up and its sound are skipped and the final text
        // is set directly.
        if (score > 0)
        {
            countingSound.loop = false;
            countingSound.Play();
            while (timer < 1f)
            {
                // The count runs for about one second; for example, score 200 at timer 0.5 shows
                // 100.
                tempScore = Mathf.Round(Mathf.Lerp(from, score, timer));
                scoreText.text = YOUR_SCORE + tempScore;
                timer += Time.deltaTime;
                yield return null;
            }
        }
        // Sets the exact score because the loop exits before timer reaches 1 and may never show
        // the final value.
        scoreText.text = YOUR_SCORE + score;
        countingSound.Stop();
    }
}
