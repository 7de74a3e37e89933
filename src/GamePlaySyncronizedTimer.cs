using UnityEngine;

/// <summary>
/// Syncronized timer.
/// Use it syncronize timer behaviour (normally a little bit falls behind other players, this solves that).
/// </summary>
public class GamePlaySyncronizedTimer
{
    /// <summary>
    /// Syncronized time elapsed.
    /// </summary>
    private float mSyncronizedTimeElapsed;
    
    /// <summary>
    /// Network time elapsed.
    /// </summary>
    private float mNetworkTimeElapsed;
    
    /// <summary>
    /// Local time elapsed.
    /// </summary>
    private float mLocalTimeElapsed;
    
    /// <summary>
    /// Last tick.
    /// </summary>
    private int mLastTick;
    
    /// <summary>
    /// Resets this instance.
    /// </summary>
    public void Reset(int startTime)
    {
        // Elapsed time starts at the gap between now and the given start time in milliseconds, so
        // a late joiner begins part way into the match.
        int timestamp = GetTime();
        int delta = timestamp - startTime;
        mLastTick = timestamp;
        float deltaSeconds = ((float)delta) / 1000f;
        mSyncronizedTimeElapsed = deltaSeconds;
        mNetworkTimeElapsed = deltaSeconds;
        mLocalTimeElapsed = deltaSeconds;
    }
    
    /// <summary>
    /// Ticks the timer.
    /// </summary>
    public void UpdateTime()
    {
        // Compute elapsed time.
        int timestamp = GetTime();
        int delta = timestamp - mLastTick;
        mLastTick = timestamp;
        
        // Add syncronized time.
        mSyncronizedTimeElapsed += ((float)delta) / 1000f;
        
        // Blend network and local time.
        mNetworkTimeElapsed = Mathf.Lerp(mNetworkTimeElapsed + Time.deltaTime, mSyncronizedTimeElapsed, 0.2f);
        
        // Update local time.
        mLocalTimeElapsed += Time.deltaTime;
    }
    
    /// <summary>
    /// Adds an offset.
    /// </summary>
    /// <param name='offset'>
    /// Offset.
    /// </param>
    public void AddOffset(float offset)
    {
        mSyncronizedTimeElapsed += offset;
        mNetworkTimeElapsed += offset;
        mLocalTimeElapsed += offset;
    }
    
    /// <summary>
    /// Time elapsed.
    /// </summary>
    public float TimeElapsed()
    {
        float time;
        if (GamePlaySceneController.IsOnline())
        {
            time = mNetworkTimeElapsed;
        }
        else
        {
            time = mLocalTimeElapsed;
        }
        
        // Clamped at zero so a start time slightly ahead of the local clock never shows a negative
        // elapsed time.
        return Mathf.Max(time, 0f);
    }
    
    /// <summary>
    /// Gets the time.
    /// </summary>
    /// <returns>
    /// The time.
    /// </returns>
    public static int GetTime()
    {
        if (GamePlaySceneController.IsOnline())
        {
            return PhotonNetwork.ServerTimestamp;
        }
        else
        {
            return System.Environment.TickCount;
        }
    }
}
