using UnityEngine;

/*	Устанавливает громкость звуку при создании на сцену. */

public class SFXVolumeOnce : MonoBehaviour
{
	[SerializeField]
	private AudioSource mSource = null;
	
	private void Awake()
	{
		// Set once on creation. Later volume changes don't reach this source.
		mSource.volume = GameData.Instance.GetSettings().CurrentSFXVolume();
	}
}
