/*
 * One-shot explosion that plays its sound at a random pitch on Start and destroys itself once its
 * lifetime runs out. SetScale sizes it by scaling the listed transforms, the sonic wave's radius
 * and lifetime, the trail start size and speed, and the glow's height.
 */
using UnityEngine;

public class ShipExplosionFX : MonoBehaviour {

    [SerializeField]
    private float mTimeToLive;
    [SerializeField]
    private Transform [] mTransformsToScale;
    [SerializeField]
    private ParticleSystem mTrails;
    [SerializeField]
    private SonicWaveFX mSonicWaveFX;
    [SerializeField]
    private ParticleSystem mGlow;

    private void Start()
    {
        AudioSource audio = GetComponent<AudioSource>();
        audio.volume = GameData.Instance.GetSettings().CurrentSFXVolume();
        audio.pitch = MyMath.GetRandomFloat(0.7f, 1.2f);
        audio.Play();
    }

    private void Update()
    {
        mTimeToLive -= Time.deltaTime;
        if (mTimeToLive <= 0)
        {
            DestroyImmediate(this.gameObject);
        }
    }

    public void SetScale(float value)
    {
        for (int i = 0; i < mTransformsToScale.Length; i++)
        {
            mTransformsToScale[i].localScale = Vector3.one * value;
        }

        if (mSonicWaveFX)
        {
            mSonicWaveFX.SetInnerRadiusScale(value);
            mSonicWaveFX.SetTimeToLiveScale(value);
            mSonicWaveFX.SetTargetToFace(GamePlayGlobalData.Instance.GetWorldCamera().transform);
        }

        if (mTrails)
        {
            // Multiplied in place, so calling SetScale twice compounds: 2 then 3 gives six times
            // the start size.
            mTrails.startSize *= value;
            mTrails.startSpeed *= value;
        }

        if (mGlow)
        {
            Vector3 localPosition = mGlow.transform.localPosition;
            // Only the glow's Y offset is scaled; X and Z stay as authored.
            mGlow.transform.localPosition = new Vector3(localPosition.x, localPosition.y * value, localPosition.z);
        }
    }
}
