/*
 * Shows an amount as text, in red when it cannot be bought and otherwise in the colour captured in
 * Awake, and manages one spawned moneyDisplay instance that ShowObject places and HideObject
 * destroys.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowCostPreview : MonoBehaviour
{
    [SerializeField] private GameObject moneyDisplay;

    [SerializeField] private GameObject holder;

    [SerializeField] private Text text;

    private Color startColor;

    private void Awake()
    {
        startColor = text.color;
    }

    public void SetMoney(int amount, bool canBuy)
    {
        if(canBuy)
        {
        text.color = startColor;
        text.text = amount.ToString();
        }
        else
        {

        text.color = Color.red;
        text.text = amount.ToString();
        }
    }

    public void ShowObject(Vector3 pos)
    {
        // Unity's == treats a destroyed object as null, so once HideObject's destroy takes effect,
        // a later call spawns a new instance.
        if(holder == null)
        {
            holder = Instantiate(moneyDisplay);
        }
        holder.transform.position = pos;
    }

    public void HideObject()
    {
        if(holder != null)
        {
            Destroy(holder);
        }
    }

    public void ShowPurchasedAnimation()
    {
        Debug.LogWarning("Code hasnt been written yet");
    }
}
