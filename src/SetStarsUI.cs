/*
 * Shows star 2 and star 3 for the global Resource's star count. On enable it activates the stars
 * already earned. With refreshWhenResourceChange set, it also listens to OnValueChange and plays
 * pop-up or pop-down animations as the count changes. Awake runs before OnEnable and supplies the
 * animators and the Resource that OnEnable uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetStarsUI : MonoBehaviour
{
    [SerializeField]
    private GameObject star2;

    [SerializeField]
    private GameObject star3;

    [SerializeField]
    private Resource resource;

    [SerializeField]
    private bool refreshWhenResourceChange;

    private AnimateStar star2anim;
    private AnimateStar star3anim;

    private const string GLOBAL_UI = "__GLOBAL UI__";

    private void OnEnable()
    {
        SetStars();
        if (refreshWhenResourceChange)
        {
            // Subscribing after SetStars means the first display appears without animation, and
            // only later changes animate.
            resource.OnValueChange.AddListener(AnimateStars);
        }
    }

    private void OnDisable()
    {
        if (refreshWhenResourceChange)
        {
            resource.OnValueChange.RemoveListener(AnimateStars);
        }
    }

    private void Awake()
    {
        // Animators are fetched only when refreshing is on, since only AnimateStars uses them.
        if (refreshWhenResourceChange)
        {
            star2anim = star2.GetComponent<AnimateStar>();
            star3anim = star3.GetComponent<AnimateStar>();
        }
        // Any inspector value is replaced by the Resource on the object named "__GLOBAL UI__".
        resource = GameObject.Find(GLOBAL_UI).GetComponent<Resource>();
        if (star2 == null || star3 == null || resource == null)
        {
            Debug.LogWarning("star2, star3 or Resource not set in the inspector on the " + name + " object!");
        }
    }

    public void SetStars()
    {
        // This only activates stars: a count of 1 or any other value leaves them as they were.
        int stars = resource.GetNumberOfStars();

        if (stars == 2)
        {
            star2.SetActive(true);
        }
        else if (stars == 3)
        {
            star2.SetActive(true);
            star3.SetActive(true);
        }
    }

    private void AnimateStars()
    {
        int stars = resource.GetNumberOfStars();

        // Counts outside 1 to 3 play no animation.
        if (stars == 1)
        {
            star2anim.PlayPopDownAnimation();
            star3anim.PlayPopDownAnimation();
        }
        else if (stars == 2)
        {
            star2anim.PlayPopUpAnimation();
            star3anim.PlayPopDownAnimation();
        }
        else if (stars == 3)
        {
            star2anim.PlayPopUpAnimation();
            star3anim.PlayPopUpAnimation();
        }
    }
}
