using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the popups that PopupsManager shows. The popup on top takes the back button; Close
/// removes the popup, and PopupsManager stops counting it once it is destroyed at the end of the
/// frame, so a scene that checks ActivePopups in the same frame does not take the same press.
/// </summary>
public class PopupBase : MonoBehaviour
{
    private bool mClosed;
    private UnityAction mBackAction;

    protected virtual void Start()
    {
        // A popup is drawn over the ones shown before it.
        transform.SetAsLastSibling();
    }

    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && PopupsManager.Instance.IsTopPopup(this))
        {
            OnBackButton();
        }
    }

    /// <summary>
    /// Popups with a controller of their own override this and close; a default notification runs
    /// the action PopupsManager gave it.
    /// </summary>
    public virtual void OnBackButton()
    {
        if (mBackAction != null)
        {
            mBackAction();
        }
    }

    public void SetBackAction(UnityAction action)
    {
        mBackAction = action;
    }

    public bool IsClosed()
    {
        return mClosed;
    }

    public void Close()
    {
        if (mClosed)
        {
            return;
        }
        mClosed = true;
        Destroy(gameObject);
    }
}
