/*
 * Counts mDelay down each frame and plays mClip once through Sound2DManager when it reaches zero
 * or below.
 */
using UnityEngine;

public class OnStartSoundPlay : MonoBehaviour
{
	[SerializeField]
	private AudioClip mClip;
	[SerializeField]
	private float mDelay;

	private bool mSoundStarted;
	
	private void Update ()
	{
		mDelay -= Time.deltaTime;
		if(mDelay <= 0)
		{
			if(!mSoundStarted)
			{
				mSoundStarted = true;
				Sound2DManager.Instance.PlaySFX(mClip);
			}
		}
	}
}
