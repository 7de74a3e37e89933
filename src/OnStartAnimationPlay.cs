/*
 * Hides the CanvasGroup and stops the Animation on Start, then plays the Animation once on the
 * first Update after that.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(CanvasGroup))]
public class OnStartAnimationPlay : MonoBehaviour
{
	private bool mAnimationStarted;

	private void Start ()
	{		
		GetComponent<CanvasGroup>().alpha = 0;
		GetComponent<Animation>().Stop();
	}

	private void Update ()
	{
		if(!mAnimationStarted)
		{
			mAnimationStarted = true;
			GetComponent<Animation>().Play();
		}
	}
}
