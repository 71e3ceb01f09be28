using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     This script animates the score/building-resource the user gets/detracts for specific actions.
/// </summary>
public class AnimateResource : MonoBehaviour
{
    [SerializeField] private GameObject textField;
    [SerializeField] private GameObject startPanel;

    /// <summary>
    ///     Spawns a text showing info about the score/resource received/detracted.
    /// </summary>
    /// <param name="amount">Amount to show as score/resource indication velue</param>
    /// <param name="positive">True if the amount will be detracted, false if resource will be earned</param>
    public void AnimateText(int amount, bool positive)
    {
        // Each call spawns a new text object under the start panel; nothing here removes it.
        GameObject resourceText = Instantiate(textField, startPanel.transform);

        // Data about resources colors and what to print are set here
        if (positive)
        {
            resourceText.GetComponent<Text>().color = Color.red;
            resourceText.GetComponent<Text>().text = "-" + amount.ToString();
        }
        else
        {
            resourceText.GetComponent<Text>().color = Color.green;
            resourceText.GetComponent<Text>().text = "+" + amount.ToString();
        }
    }
}
