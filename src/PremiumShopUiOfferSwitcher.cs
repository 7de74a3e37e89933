/*
 * Manages a row of indicator buttons cloned from the first child, which stays inactive as a
 * template. It highlights the active indicator and raises OnClicked with the chosen index. When
 * mAllowAutoSwitch is set, a coroutine advances one slide every mAutoSwitchTime seconds. Every
 * change, manual or automatic, restarts that timer. Indices count only active children, so the
 * template never takes a position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PremiumShopUiOfferSwitcher : MonoBehaviour
{
	public delegate void ClickAction(int index);

    [SerializeField] private Color		mActiveColor		  = Color.white;
    [SerializeField] private Color		mDisableColor		  = Color.white;

    private int		mSwitchIndex;

    private Button  mSwitchReference;
    /// <summary>
    /// Reading this property lazily sets up the template, so it works even if Awake has not run
    /// yet.
    /// </summary>
    private Button  SwitchReference
    {
        get { this.ChacheSwitchers(); return this.mSwitchReference; }
    }

    public bool		mAllowAutoSwitch = true;
    public float	mAutoSwitchTime = 1f;

    public event ClickAction OnClicked;

    void Awake()
    {
        this.ChacheSwitchers();
    }

    void OnEnable()
    {
        if (!this.mAllowAutoSwitch)
            return;

        this.ResetAutoshitch();
    }

    void OnDisable()
    {
        // Stopping the coroutine here means OnEnable starts a fresh timer rather than stacking a
        // second loop.
        base.StopAllCoroutines();
    }

    private void ResetAutoshitch()
    {
        base.StopAllCoroutines();
        base.StartCoroutine(this.AutoSwitching());
    }

    private IEnumerator AutoSwitching()
    {
        while (true)
        {
            yield return new WaitForSeconds(this.mAutoSwitchTime);
            this.ChangeToNextSlide();
        }
    }

    /// <summary>
    /// Child 0 is taken as the template and deactivated. Every later loop skips inactive children,
    /// which keeps it out of counts and highlights.
    /// </summary>
    private void ChacheSwitchers()
    {
        if (this.mSwitchReference == null)
        {
            this.mSwitchReference = base.transform.GetChild(0).GetComponent<Button>();
            this.mSwitchReference.gameObject.SetActive(false);
        }
    }

    public void ClearSwitchers()
    {
        this.mSwitchIndex = 0;

        // Only active children are destroyed, so the inactive template survives and can be cloned
        // again.
        foreach (Transform tr in base.transform)
        {
            if (!tr.gameObject.activeSelf)
                continue;

            Destroy(tr.gameObject);
        }
    }

    public void CreateSwitchers(int count = 1)
    {
        this.ClearSwitchers();

        for (int i = 0; i < count; i++)
        {
            var obj =  Instantiate(this.SwitchReference.gameObject, base.transform.parent);
			// Passing false keeps the template's local position, rotation and scale values instead
			// of preserving its world placement.
			obj.transform.SetParent(base.transform, false);
            obj.SetActive(true);
        }

        this.UpdateSwitchers();
    }

    public void UpdateSwitchers()
    {
        int i = 0;

        foreach (Transform tr in base.transform)
        {
            if (!tr.gameObject.activeSelf)
                continue;

            var graph = tr.GetComponent<Image>();

            // Position i counts active children only. With template plus three dots and
            // mSwitchIndex 1, the second dot gets the active color.
            graph.color = (this.mSwitchIndex == i) ? this.mActiveColor : this.mDisableColor;

            i++;
        }
    }

    /// <summary>
    /// A button that is not found leaves the index at 0, so the first slide is selected.
    /// </summary>
    public void OnSwitchClick(Button button)
    {
        int i = 0;
        int index = 0;

        foreach (Transform tr in base.transform)
        {
            if (!tr.gameObject.activeSelf)
                continue;

            if (tr.GetComponent<Button>() == button)
            {
                index = i;
                break;
            }

            i++;
        }

        this.ChangeActiveSwitcher(index);
    }

    public void ChangeToNextSlide()
    {
        // childCount minus one excludes the template. With the template and three dots, count is
        // 3, so index 2 moves on to 3 and wraps to 0.
        int count = base.transform.childCount - 1;
        int index = this.mSwitchIndex + 1;

        if (index >= count)
            index = 0;

        this.ChangeActiveSwitcher(index);
    }

    public void ChangeToPrevSlide()
    {
        // childCount minus two is the last dot's index. With the template and three dots, stepping
        // back from 0 gives 2. The clamp keeps it at 0 when no dots exist.
        int count = base.transform.childCount - 2;
        int index = this.mSwitchIndex - 1;

        if (index < 0)
            index = Mathf.Clamp(count, 0, int.MaxValue);

        this.ChangeActiveSwitcher(index);
    }

    public void ChangeActiveSwitcher(int index)
    {
        // The index is stored before the colors are refreshed and listeners notified. This way
        // handlers see the new state.
        this.mSwitchIndex = index;
        this.UpdateSwitchers();
        this.OnClicked?.Invoke(index);

        // When auto-switching is allowed, any change, whether manual or automatic, restarts the
        // timer so a click always gets a full interval.
        if (this.mAllowAutoSwitch)
            this.ResetAutoshitch();
    }
}
