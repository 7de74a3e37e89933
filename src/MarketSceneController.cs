/*
 * Leaves the market scene by popping it, either from a back button or from the Escape key.
 */
using UnityEngine;

/// <summary>
/// Script responsible for handling events of market scene.
/// </summary>
public class MarketSceneController : MonoBehaviour
{
    [SerializeField]
    private PremiumShopUiOfferPopup mPopup;

    [SerializeField]
    private ChestReelWindow mChestPopup;

    void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
            // Escape is ignored while any managed popup, the offer popup or the chest popup is
            // open.
            if (PopupsManager.Instance.ActivePopups() == 0 && !mPopup.gameObject.activeSelf && !mChestPopup.gameObject.activeSelf)
            {
                OnBackTriggered();
            }
		}
	}

    public void OnBackTriggered()
	{
		MySceneManager.PopScene(null);
	}
}
