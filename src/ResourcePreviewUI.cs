using UnityEngine;
using UnityEngine.UI;

public class ResourcePreviewUI : MonoBehaviour
{
    [SerializeField]
    private Text text;

    private Color redColor = Color.red;

    private Color startColor;

    private void Awake()
    {
        startColor = text.color;
    }

    public void SetText(string text, bool canBuy)
    {
        // Unaffordable amounts are red; affordable ones get the label's own colour back.
        if (!canBuy)
        {
            this.text.color = redColor;
        }
        else
        {
            this.text.color = startColor;
        }
        this.text.text = text;
    }
}
