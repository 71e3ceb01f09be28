/*
 * Shows the NameOfLevels of a MenuDifficultyAndSettings in a Text at Start, and again whenever
 * SetNewMdas supplies a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetText : MonoBehaviour
{


    [SerializeField]
    private MenuDifficultyAndSettings mdas;

    [SerializeField]
    private Text text;

    // Use this for initialization
    void Start()
    {
        if (mdas == null || text == null)
        {
            Debug.LogWarning("mdas or text not set in the inspector on the " + name + "object!");
        }
        SetDifficultyText();
    }

    void SetDifficultyText()
    {
        text.text = mdas.NameOfLevels;
    }

    public void SetNewMdas(MenuDifficultyAndSettings mdas)
    {
        // The field is replaced before the refresh, so the text shows the new object's name at
        // once and later refreshes read it too.
        this.mdas = mdas;
        SetDifficultyText();
    }
}
