/*
 * Supplies UI indicators for interceptor warplanes from a reuse pool. When a warplane spawns, an
 * indicator is taken from the pool, or a new one is instantiated under this transform, and bound
 * to that warplane. OnIndicatorDone returns an indicator to the pool and deactivates it. When a
 * warplane dies, the child indicator bound to it is found and notified.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayInterceptorWarplaneIndicators : MonoBehaviour
{
    #region Instance

    private static GamePlayInterceptorWarplaneIndicators sInstance;

    public static GamePlayInterceptorWarplaneIndicators Instance
    {
        get
        {
            return sInstance;
        }
    }
    #endregion

    #region Serialized Fields

    [SerializeField]
    GamePlayInterceptorWarplaneIndicator mInterceptorWarplaneIndicator;

    #endregion

    #region Members

    /// <summary>
    /// Inactive indicators waiting for reuse, taken from the end like a stack.
    /// </summary>
    List<GamePlayInterceptorWarplaneIndicator> mPool;

    #endregion

    #region Monobehaviour callbacks

    private void Awake()
    {
        sInstance = this;

        mPool = new List<GamePlayInterceptorWarplaneIndicator>();
    }

    #endregion

    #region Public Methods

    public void OnIndicatorDone(GamePlayInterceptorWarplaneIndicator instance)
    {
        mPool.Add(instance);

        instance.gameObject.SetActive(false);
    }

    public void OnInterceptorWarplaneSpawned(InAirInterceptorWarplaneInstance instance)
    {
        GamePlayInterceptorWarplaneIndicator indicator = null;

        if (mPool.Count > 0)
        {
            indicator = mPool[mPool.Count - 1];

            mPool.RemoveAt(mPool.Count - 1);

            indicator.gameObject.SetActive(true);
        }
        else
        {
            // A new indicator is created only when the pool is empty. Passing false to SetParent
            // keeps its local layout values instead of its world position.
            indicator = Instantiate<GamePlayInterceptorWarplaneIndicator>(mInterceptorWarplaneIndicator);

            indicator.transform.SetParent(transform, false);
        }

        indicator.SetInterceptorWarplaneInstance(instance);
    }

    public void OnInterceptorWarplaneInstanceDie(InAirInterceptorWarplaneInstance instance)
    {
        // Scans every child, including pooled inactive ones, and stops at the first match. Each
        // child must carry the indicator component, since its result is used without a null check.
        foreach (Transform indicator in transform)
        {
            GamePlayInterceptorWarplaneIndicator script = indicator.GetComponent<GamePlayInterceptorWarplaneIndicator>();

            if (script.GetInterceptorWarplaneInstance() == instance)
            {
                script.OnInterceptorWarplaneInstanceDie();

                return;
            }
        }
    }

    #endregion
}
