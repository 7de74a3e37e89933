using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shows popups over every scene: each popup is instantiated under this object, which is kept
/// across scene loads like InAppManager. The default notifications are the prefabs
/// "Popups/DefaultOkNotification" (children Title, Message, OkButton) and
/// "Popups/DefaultYesNoCloseNotification" (children Title, Message, YesButton, NoButton,
/// CloseButton), each with a PopupBase on its root.
/// </summary>
public class PopupsManager : MonoBehaviour
{
    private static PopupsManager sInstance;

    private List<PopupBase> mPopups = new List<PopupBase>();

    /// <summary>
    /// The init scene shows popups before the loading screen calls Init, so any access creates the
    /// manager.
    /// </summary>
    public static PopupsManager Instance
    {
        get
        {
            Init();
            return sInstance;
        }
    }

    public static void Init()
    {
        if (sInstance == null)
        {
            // The prefab is the popup canvas.
            PopupsManager prefab = Resources.Load<PopupsManager>("PopupsManager");
            sInstance = Instantiate<PopupsManager>(prefab);
            sInstance.name = prefab.name;
            DontDestroyOnLoad(sInstance.gameObject);
        }
    }

    /// <summary>
    /// Popups on screen, counting one closed in this frame until it is destroyed.
    /// </summary>
    public int ActivePopups()
    {
        mPopups.RemoveAll(popup => popup == null);
        return mPopups.Count;
    }

    /// <summary>
    /// Returns the instance, so the caller can set it up.
    /// </summary>
    public GameObject ShowPopup(GameObject popupPrefab)
    {
        GameObject popup = Instantiate(popupPrefab);
        popup.name = popupPrefab.name;
        popup.transform.SetParent(transform, false);
        popup.SetActive(true);

        PopupBase popupBase = popup.GetComponent<PopupBase>();
        if (popupBase != null)
        {
            mPopups.Add(popupBase);
        }
        return popup;
    }

    public bool IsTopPopup(PopupBase popup)
    {
        for (int i = mPopups.Count - 1; i >= 0; i--)
        {
            if (mPopups[i] != null && !mPopups[i].IsClosed())
            {
                return mPopups[i] == popup;
            }
        }
        return false;
    }

    /// <summary>
    /// Back answers as OK.
    /// </summary>
    public void ShowDefaultOkNotification(string title, string message, UnityAction onOk = null)
    {
        PopupBase popup = ShowNotification("Popups/DefaultOkNotification", title, message);
        popup.SetBackAction(SetButton(popup, "OkButton", onOk));
    }

    /// <summary>
    /// Back answers as Close.
    /// </summary>
    public void ShowDefaultYesNoCloseNotification(string title, string message, UnityAction onYes, UnityAction onNo, UnityAction onClose)
    {
        PopupBase popup = ShowNotification("Popups/DefaultYesNoCloseNotification", title, message);
        SetButton(popup, "YesButton", onYes);
        SetButton(popup, "NoButton", onNo);
        popup.SetBackAction(SetButton(popup, "CloseButton", onClose));
    }

    private PopupBase ShowNotification(string prefabPath, string title, string message)
    {
        GameObject popup = ShowPopup(Resources.Load<GameObject>(prefabPath));
        popup.transform.Find("Title").GetComponent<Text>().text = title;
        popup.transform.Find("Message").GetComponent<Text>().text = message;
        return popup.GetComponent<PopupBase>();
    }

    /// <summary>
    /// A button closes the notification, then runs its callback; a notification answers once.
    /// </summary>
    private UnityAction SetButton(PopupBase popup, string buttonName, UnityAction callback)
    {
        UnityAction press = () =>
        {
            if (popup.IsClosed())
            {
                return;
            }
            popup.Close();
            if (callback != null)
            {
                callback();
            }
        };
        popup.transform.Find(buttonName).GetComponent<Button>().onClick.AddListener(press);
        return press;
    }
}
