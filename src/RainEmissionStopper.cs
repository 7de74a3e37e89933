/*
 * Fades rain out once gameplay reaches calibration or later. The particle systems keep their
 * starting emission for mFullPowerTime seconds, then drop linearly to zero over mGoAwayTime
 * seconds, and finally the object destroys itself.
 */
using UnityEngine;

public class RainEmissionStopper : MonoBehaviour
{
    [SerializeField] private ParticleSystem[] mParticleSystem;

    private float[] mOnStartEmissionPower;
    private float mTimeElapsed;

    [SerializeField] private float mFullPowerTime = 10f;
    [SerializeField] private float mGoAwayTime = 5f;

    private void Start()
    {
        // Caches each system's constant rate so the fade scales from it.
        mOnStartEmissionPower = new float[mParticleSystem.Length];
        for (int i = 0; i < mParticleSystem.Length; i++)
            mOnStartEmissionPower[i] = mParticleSystem[i].emission.rateOverTime.constant;
    }

    private void Update()
    {
        if (GamePlaySceneController.Instance.GetGamePlayState().WasStarted())
        {
            float dt = Time.deltaTime;
            // The serialized field itself counts down, so it serves as the remaining full-power
            // time.
            mFullPowerTime -= dt;
            if (mFullPowerTime < 0f)
            {
                mTimeElapsed += dt;
                // t runs from 0 to 1 over the fade: with mGoAwayTime 5, 2.5 seconds in gives half
                // the starting rate.
                float t = mTimeElapsed / mGoAwayTime;
                if (t > 1f)
                    Destroy(gameObject);
                else
                    for (int i = 0; i < mParticleSystem.Length; i++)
                    {
                        var emission = mParticleSystem[i].emission;
                        emission.rateOverTime = mOnStartEmissionPower[i] * (1f - t);
                    }
            }
        }
    }
}
