/*
 * Central 2D audio player, created lazily on first Instance access on an object that survives
 * scene loads. It has three dedicated sources (one-shot effects, exclusive clips and voice), plus
 * one looping source per PlayMusic call. Effect playback reads the saved SFX volume at call time
 * and skips near-silent volumes. Music sources get their volume reapplied every frame in Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sound2DManager : MonoBehaviour
{
	private static Sound2DManager sInstance = null;
	public static Sound2DManager Instance
	{
		get
		{
			if(sInstance==null)
			{
                GameObject go = new GameObject(typeof(Sound2DManager).Name);
				sInstance = go.AddComponent<Sound2DManager>();
				
				sInstance.mSFXSource = sInstance.GetAudioSource();
				sInstance.mExclusiveSource = sInstance.GetAudioSource();
				sInstance.mVoiceSource = sInstance.GetAudioSource();
				// The voice source starts with the SFX volume.
				sInstance.mVoiceSource.volume = GameData.Instance.GetSettings().CurrentSFXVolume();
				DontDestroyOnLoad(go);
			}
			return sInstance;
		}
	}
	
	private AudioSource mSFXSource;
	private AudioSource mExclusiveSource;
	private AudioSource mVoiceSource;
	private List<AudioSource> mMusicSource = new List<AudioSource>();
	private float mLastBGMVolume;
	
	private void Start()
	{
		mLastBGMVolume = GameData.Instance.GetSettings().CurrentBGMVolume();
	}
	
	private void Update()
	{
		// Outside the gameplay scene the music volume tracks settings live; inside it, the last
		// value read before entering is held.
		if(MySceneManager.ActiveScene() != Scenes.GAME_PLAY_SCENE)
		{
			mLastBGMVolume = GameData.Instance.GetSettings().CurrentBGMVolume();
		}

		for(int i=0 ; i<mMusicSource.Count ; i++)
		{
			mMusicSource[i].volume = mLastBGMVolume;
		}
	}
	
	public void PlayExclusiveSound(AudioClip clip)
	{
		float volume = GameData.Instance.GetSettings().CurrentSFXVolume();
		if(!MyMath.IsZero(volume, 0.01f))
		{
			mExclusiveSource.volume = volume;
			mExclusiveSource.clip = clip;
			// Reassigning the clip and calling Play restarts this source, so a new exclusive sound
			// cuts off the previous one.
			mExclusiveSource.Play();
		}
	}
	
	public void PlaySFX(AudioClip clip)
	{
		float volume = GameData.Instance.GetSettings().CurrentSFXVolume();
		if(!MyMath.IsZero(volume, 0.01f))
		{
			// PlayOneShot lets effects overlap on the shared source.
			mSFXSource.PlayOneShot(clip, volume);
		}
	}

	public void PlaySFXVolumeScale(AudioClip clip, float volume = 1)
	{
		float _volume = GameData.Instance.GetSettings().CurrentSFXVolume();
		if (!MyMath.IsZero(_volume * volume, 0.01f))
		{
			mSFXSource.PlayOneShot(clip, _volume * volume);
		}
	}
	
	public void PlayVoice(AudioClip clip)
	{
		// A voice line already in progress is never interrupted; the new clip is dropped.
		if(mVoiceSource.isPlaying)
			return;
		float volume = GameData.Instance.GetSettings().CurrentSFXVolume();
		if(!MyMath.IsZero(volume, 0.01f))
		{
			mVoiceSource.volume = volume;
			mVoiceSource.clip = clip;
			mVoiceSource.Play();
		}
	}
	
	public bool MusicIsPlaying(AudioClip clip)
	{
		for(int i=0 ; i<mMusicSource.Count ; i++)
		{
			// Matches by clip only, whether or not that source is still playing.
			if(mMusicSource[i].clip == clip)
				return true;
		}
		
		return false;
	}
	
	public void PlayMusic(AudioClip clip)
	{
		AudioSource s = GetAudioSource();
		s.clip = clip;
		s.loop = true;
		s.volume = GameData.Instance.GetSettings().CurrentBGMVolume();
		s.Play();
		mMusicSource.Add(s);
	}
	
	public void StopMusic()
	{
		// The i--, i++ pair leaves i at 0, so each pass stops, destroys and removes the first
		// source until the list is empty.
		for(int i=0 ; i<mMusicSource.Count ; i--, i++)
		{
			mMusicSource[i].Stop();
			DestroyImmediate(mMusicSource[i]);
			mMusicSource.RemoveAt(i);
		}
	}

	public void MuteMusic ()
	{
	}
	
	public void UnmuteMusic ()
	{
	}

	private AudioSource GetAudioSource()
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.bypassEffects = true;
		source.bypassListenerEffects = true;
		source.bypassReverbZones = true;
		source.playOnAwake = false;
		source.reverbZoneMix = 0;
		source.dopplerLevel = 0;
		return source;
	}
}
