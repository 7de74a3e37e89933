/*
 * Keeps mSource's volume in step with the saved SFX volume by polling Settings every frame; the -1
 * start value forces an assignment on the first Update.
 */
using UnityEngine;

public class SFXVolumeUpdater : MonoBehaviour
{
	[SerializeField]
	private AudioSource mSource = null;
    
    private Settings mSettings;
	
	private float mLastVolume = -1f;
	
	private void Awake()
	{
		mSettings = GameData.Instance.GetSettings();
		mSource.volume = mSettings.CurrentSFXVolume();
	}
	
	private void Update()
	{
		float volume = mSettings.CurrentSFXVolume();
		if(volume != mLastVolume)
		{
			mLastVolume = volume;
			mSource.volume = mLastVolume;
		}
	}
}
