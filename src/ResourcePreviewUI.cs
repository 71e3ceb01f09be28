using UnityEngine;
using UnityEngine.UI;

public class ResourcePreviewUI : MonoBehaviour
{
    [SerializeField]
    private Text text;

    private Color redColor = new Color(1, 0, 0);

    public void SetText(string text, bool canBuy)
    {
        // Only the unaffordable case sets a colour; otherwise the current colour stays.
        if (!canBuy)
        {
            this.text.color = redColor;
        }
        this.text.text = text;
    }
}
