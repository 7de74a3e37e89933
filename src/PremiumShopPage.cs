/*
 * Sets the page scrollbar to 1 only after three frames have ended, rather than as soon as the page
 * starts.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class PremiumShopPage : MonoBehaviour
{
    [SerializeField]
    private Scrollbar Scroll;

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        Scroll.value = 1;
    }
}
