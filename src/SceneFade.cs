/*
 * Fades a full-screen black layer in or out over 0.2 seconds and then calls one completion
 * callback. Awake creates the layer as a stretched child Image and registers the last awakened
 * instance as the static Instance. Start fades out from black, so each scene is revealed from
 * darkness. A new fade replaces both the running fade and its pending callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SceneFade : MonoBehaviour
{
    private static SceneFade sInstance;
    private State mState;
    private float mTime;
    private Image mDarkLayer;
    private UnityEvent mEvents = new UnityEvent();

    private enum State
    {
        Idle,
        FadeOut,
        FadeIn
    }


    public static SceneFade Instance
    {
        get
        {
            return sInstance;
        }
    }

    private void Awake()
    {
        // No duplicate check: a later SceneFade replaces the earlier one in Instance.
        sInstance = this;

        //crea dark layer
        GameObject panel = new GameObject("SceneFadeDarkLayer");
        mDarkLayer = panel.AddComponent<Image>();
        mDarkLayer.transform.SetParent(transform);

        // Anchors 0 to 1 with zero offsets stretch the layer over its parent's whole rect.
        RectTransform r = mDarkLayer.GetComponent<RectTransform>();
        r.localScale = Vector2.one;
        r.anchorMin = Vector2.zero;
        r.anchorMax = Vector2.one;
        r.offsetMin = Vector2.zero;
        r.offsetMax = Vector2.zero;
    }

    private void Start()
    {
        FadeOut(() => { });
    }

    private void Update()
    {
        if (mState != State.Idle)
        {
            // Elapsed time over 0.2 seconds, e.g. 0.1 s in gives t = 0.5; from 1 the fade ends.
            float t = (Time.time - mTime) / 0.2f;
            if (t >= 1f)
            {
                mDarkLayer.color = new Color(0f, 0f, 0f, mState == State.FadeIn ? 1f : 0f);
                // After FadeOut the layer is turned off so the transparent image no longer covers
                // the screen; after FadeIn it stays on as a black screen.
                mDarkLayer.gameObject.SetActive(mState == State.FadeIn);
                // The state returns to Idle before the callback runs, so the callback may start
                // another fade, which then replaces this state.
                mState = State.Idle;
                mEvents.Invoke();
            }
            else if (mState == State.FadeIn)
            {
                mDarkLayer.color = Color.Lerp(new Color(0f, 0f, 0f, 0f), new Color(0f, 0f, 0f, 1f), Easing.Quadratic.In(t));
            }
            else if (mState == State.FadeOut)
            {
                mDarkLayer.color = Color.Lerp(new Color(0f, 0f, 0f, 1f), new Color(0f, 0f, 0f, 0f), Easing.Quadratic.Out(t));
            }
        }
    }

    //затемнение ->светлый
    public void FadeOut(UnityAction onComplete)
    {
        mState = State.FadeOut;
        // Only the latest callback is kept, so a fade started before the previous one ends drops
        // that one's callback.
        mEvents.RemoveAllListeners();
        mEvents.AddListener(onComplete);
        mDarkLayer.color = new Color(0f, 0f, 0f, 1f);
        mDarkLayer.gameObject.SetActive(true);
        mTime = Time.time;
    }

    //светлый ->затемнение
    public void FadeIn(UnityAction onComplete)
    {
        mState = State.FadeIn;
        mEvents.RemoveAllListeners();
        mEvents.AddListener(onComplete);
        mDarkLayer.color = new Color(0f, 0f, 0f, 0f);
        mDarkLayer.gameObject.SetActive(true);
        mTime = Time.time;
    }
}
