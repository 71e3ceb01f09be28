/*
 * Makes floating text shrink to nothing while drifting downward, then destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimateText : MonoBehaviour
{
    [SerializeField]
    private float destroyAfterSeconds;

    private void Start()
    {
        StartCoroutine(AnimateTextSmall());
    }

    private void Update()
    {
        MoveDown();
    }


    private void MoveDown()
    {
        // Moves the object 80 units per second along its local down axis, whatever the frame rate.
        transform.Translate(new Vector3(0, -80 * Time.deltaTime, 0));
    }

    IEnumerator AnimateTextSmall()
    {
        Vector3 startPos = transform.localScale;
        Vector3 endPos = Vector3.zero;

        float timer = 0;

        while (timer < 1)
        {
            // The timer grows by 0.7 per second, so the scale reaches zero after about 1 / 0.7 ≈
            // 1.43 seconds, when the object is destroyed.
            timer += Time.deltaTime * 0.7f;
            transform.localScale = Vector3.Lerp(startPos, endPos, timer);
            yield return null;
        }
        Destroy(gameObject);
    }

}
