/*
 * Lets other scripts play a star's pop-up or pop-down state by name on its Animator, which
 * RequireComponent guarantees is there when Awake fetches it.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimateStar : MonoBehaviour
{
    private Animator anim;

    private bool firstTime;
    private bool disabling = false;

    private const string START_ANIMATION = "StartAnimation";
    private const string END_ANIMATION = "EndAnimation";

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void PlayPopUpAnimation()
    {
        anim.Play(START_ANIMATION);
    }

    public void PlayPopDownAnimation()
    {

        anim.Play(END_ANIMATION);
    }
}
