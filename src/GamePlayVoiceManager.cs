/*
 * Each On method plays its own serialized clip through Play and Sound2DManager's voice channel.
 * Callers reach these methods only through the static Instance that Awake sets, so Instance is
 * null until this component's Awake has run.
 */
using UnityEngine;

/// <summary>
/// The crew's voice lines in battle. Sound2DManager drops a line asked for while another plays.
/// </summary>
public class GamePlayVoiceManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake; a later instance's Awake replaces the earlier one.
    /// </summary>
    private static GamePlayVoiceManager sInstance;

    [SerializeField] private AudioClip mBattleBegin;
    [SerializeField] private AudioClip mEnemyDestroyed;
    [SerializeField] private AudioClip mBoosterRepair;
    [SerializeField] private AudioClip mBoosterSpeed;
    [SerializeField] private AudioClip mArmorPiercingShells;
    [SerializeField] private AudioClip mHighExplosiveShells;
    [SerializeField] private AudioClip mEnemyTorpedoDetected;
    [SerializeField] private AudioClip mFireOnShip;
    [SerializeField] private AudioClip mFlooding;
    [SerializeField] private AudioClip mCriticalDamage;

    public static GamePlayVoiceManager Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
    }

    public void OnBattleBegin() { Play(mBattleBegin); }
    public void OnEnemyDestroyed() { Play(mEnemyDestroyed); }
    public void OnBoosterRepair() { Play(mBoosterRepair); }
    public void OnBoosterSpeed() { Play(mBoosterSpeed); }
    public void OnArmorPiercingShells() { Play(mArmorPiercingShells); }
    public void OnHighExplosiveShells() { Play(mHighExplosiveShells); }
    public void OnEnemyTorpedoDetected() { Play(mEnemyTorpedoDetected); }
    public void OnFireOnShip() { Play(mFireOnShip); }
    public void OnFlooding() { Play(mFlooding); }
    public void OnCriticalDamage() { Play(mCriticalDamage); }

    private void Play(AudioClip clip)
    {
        // All ten voice lines go through this one call, so a change to how voices are played is
        // made here.
        Sound2DManager.Instance.PlayVoice(clip);
    }
}
