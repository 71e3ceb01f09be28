/*
 * Titles the escape menu "Menu - " plus the active scene's name, once at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SetLevelESCMenuUI : MonoBehaviour
{
    [SerializeField]
    private Text menuText;

    private const string MENU_TEXT = "Menu - ";

    private void Start()
    {
        menuText.text = MENU_TEXT + SceneManager.GetActiveScene().name;
    }
}
