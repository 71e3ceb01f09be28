/*
 * Each time the object is enabled it sets the Animator's IsOpen bool to play the opening
 * animation. CloseMenu clears the bool and hides the object after a fixed clip length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class AnimateOnEnabled : MonoBehaviour
{

    private Animator anim;

    private const string ANIMATION_BOOL_NAME = "IsOpen";
    private const float clipLenght = 0.656f;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        OpenMenu();
    }

    private void OpenMenu()
    {
        anim.speed = 1f;
        anim.SetBool(ANIMATION_BOOL_NAME, true);
    }

    private void CloseMenu()
    {
        anim.SetBool(ANIMATION_BOOL_NAME, false);
        StartCoroutine(WaitToHide());
    }

    IEnumerator WaitToHide()
    {
        // The wait uses scaled seconds and lets the close transition finish before the object is
        // deactivated.
        yield return new WaitForSeconds(clipLenght);
        gameObject.SetActive(false);
    }

}
