/*
 * Writes "Your score: " plus the global Resource's score into a Text each time the object is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetScoreUI : MonoBehaviour
{
    [SerializeField]
    private Text textToSet;

    [SerializeField]
    private Resource resource;

    private const string yourScore = "Your score: ";

    private const string GLOBAL_UI = "__GLOBAL UI__";

    private void Awake()
    {
        // The object named "__GLOBAL UI__" must exist, and its Resource replaces any inspector
        // value.
        resource = GameObject.Find(GLOBAL_UI).GetComponent<Resource>();
    }

    private void SetScore()
    {
        textToSet.text = yourScore + resource.GetScore();
    }

    private void OnEnable()
    {
        SetScore();
    }
}
