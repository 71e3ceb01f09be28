/*
 * Shows a Resource's current and start amounts in a Text, refreshing on enable and whenever the
 * resource raises OnValueChange.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Resource))]
public class ResourceUI : MonoBehaviour
{

    public string Name;
    public Text ValueDisplay;

    private Resource model;

    void Awake()
    {
        model = GetComponent<Resource>();
    }

    void UpdateValue()
    {
        if (ValueDisplay != null)
        {
            // For example 3, 10 and " gold" give "3/10 gold"; no separator is added before Name.
            ValueDisplay.text = model.GetCurrentAmount() +
                "/" + model.GetStartAmount() + Name;
        }

        else
        {
            Debug.LogWarning("You need to set ValueDisplay in the inspector!");
        }
    }

    public void OnEnable()
    {
        UpdateValue();
        model.OnValueChange.AddListener(UpdateValue);
    }

    void OnDisable()
    {
        // Removing the listener pairs with the add in OnEnable, so repeated enables don't stack
        // duplicate updates.
        model.OnValueChange.RemoveListener(UpdateValue);
    }
}
