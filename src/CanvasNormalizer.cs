/*
 * Sets the CanvasScaler reference resolution once at start, raising the reference height on
 * screens narrower than an aspect of 1.6666666.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
public class CanvasNormalizer : MonoBehaviour
{
    private void Start()
    {
        float screenAspect = (float) Screen.width / (float) Screen.height;
        float targetAspect = 1.6666666f;
        // A 4:3 screen (aspect 1.333) gives 600 × 1.6667 / 1.3333 = 750, so the reference is
        // 800×750. Wider screens keep 800×600.
        if (screenAspect < targetAspect)
        {
            base.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800f, 600f * (targetAspect / screenAspect));
        }
        else
        {
            base.GetComponent<CanvasScaler>().referenceResolution = new Vector2(800f, 600f);
        }
    }
}
