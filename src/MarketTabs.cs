/*
 * Switches the market screen between its tab pages and remembers the chosen tab in a static field
 * that outlives scene loads, so other code can call SetCurrentTab before opening the market to
 * pick its starting page. Each tab handler first resets every button, marker and page through
 * SetDefaultState, then records its tab, shows only its own selected marker and page, and disables
 * its own button. Awake applies the stored tab when the object is created. Update reapplies it
 * whenever that tab's page is inactive, which also picks up SetCurrentTab calls made while the
 * screen is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketTabs : MonoBehaviour {

	public enum Tab {
		Gold,
		Dollars,
		Items,
		Market,
		Chests
	}

	[SerializeField] Button mMarketButton;
	[SerializeField] GameObject mMarketSelected;
	[SerializeField] GameObject mMarketUnselected;

	[SerializeField] Button mGoldButton;
	[SerializeField] GameObject mGoldSelected;
	[SerializeField] GameObject mGoldUnselected;

	[SerializeField] Button mDollarsButton;
	[SerializeField] GameObject mDollarsSelected;
	[SerializeField] GameObject mDollarsUnselected;

	[SerializeField] Button mItemsButton;
	[SerializeField] GameObject mItemsSelected;
	[SerializeField] GameObject mItemsUnselected;

	[SerializeField] Button mChestsButton;
	[SerializeField] GameObject mChestsSelected;
	[SerializeField] GameObject mChestsUnselected;

	[SerializeField] GameObject mMarketPage;
	[SerializeField] GameObject mGoldPage;
	[SerializeField] GameObject mDollarsPage;
	[SerializeField] GameObject mItemsPage;
	[SerializeField] GameObject mChestsPage;

	/// <summary>
	/// Starts as Market; e.g. the durability popup sets Gold here before pushing the market scene,
	/// so the new screen opens on the gold page.
	/// </summary>
	private static Tab sCurrentTab = Tab.Market;

	public static void SetCurrentTab(Tab tab) {
		sCurrentTab = tab;
	}

	/// <summary>
	/// There is no Chests branch here; with Chests stored, the check in Update opens it once the
	/// chests page is found inactive.
	/// </summary>
	void Awake() {
		if(sCurrentTab == Tab.Gold) {
			OnGoldTriggered();
		} else if(sCurrentTab == Tab.Dollars) {
			OnDollarsTriggered();
		} else if(sCurrentTab == Tab.Items) {
			OnItemsTriggered();
		} else if(sCurrentTab == Tab.Market) {
			OnMarketTriggered();
		}
	}

	/// <summary>
	/// Polled every frame: if the stored tab's page is inactive, that tab's handler runs; once the
	/// page is active the condition fails and nothing repeats.
	/// </summary>
	void Update() {
		if(sCurrentTab == Tab.Gold && !mGoldPage.activeSelf) {
			OnGoldTriggered();
		} else if(sCurrentTab == Tab.Dollars && !mDollarsPage.activeSelf) {
			OnDollarsTriggered();
		} else if(sCurrentTab == Tab.Items && !mItemsPage.activeSelf) {
			OnItemsTriggered();
		} else if(sCurrentTab == Tab.Market && !mMarketPage.activeSelf) {
			OnMarketTriggered();
		} else if(sCurrentTab == Tab.Chests && !mChestsPage.activeSelf) {
			OnChestsTriggered();
		}
	}

	#region Events
	public void OnMarketTriggered () {
		SetDefaultState();

		SetCurrentTab(Tab.Market);

		mMarketSelected.SetActive(true);
		mMarketUnselected.SetActive(false);

		mMarketPage.SetActive(true);
		mChestsPage.SetActive(false);

		// Disabling the active tab's button blocks selecting it again; SetDefaultState makes it
		// interactable when another tab is chosen.
		mMarketButton.interactable = false;
	}

	public void OnChestsTriggered () {
		SetDefaultState();

		SetCurrentTab(Tab.Chests);

		mChestsSelected.SetActive(true);
		mChestsUnselected.SetActive(false);

		mChestsPage.SetActive(false);
		mChestsPage.SetActive(true);

		mChestsButton.interactable = false;
	}

	public void OnGoldTriggered () {
		SetDefaultState();

		SetCurrentTab(Tab.Gold);

		mGoldSelected.SetActive(true);
		mGoldUnselected.SetActive(false);

		mGoldPage.SetActive(true);
		mChestsPage.SetActive(false);

		mGoldButton.interactable = false;
	}

	public void OnDollarsTriggered () {
		SetDefaultState();

		SetCurrentTab(Tab.Dollars);

		mDollarsSelected.SetActive(true);
		mDollarsUnselected.SetActive(false);

		mDollarsPage.SetActive(true);
		mChestsPage.SetActive(false);

		mDollarsButton.interactable = false;
	}

	public void OnItemsTriggered () {
		SetDefaultState();

		SetCurrentTab(Tab.Items);

		mItemsSelected.SetActive(true);
		mItemsUnselected.SetActive(false);

		mItemsPage.SetActive(true);
		mChestsPage.SetActive(false);

		mItemsButton.interactable = false;
	}
	#endregion Events

	/// <summary>
	/// Puts every tab in its unselected look: all five buttons interactable, selected markers
	/// hidden, unselected markers shown, and all five pages off. Each handler relies on this before
	/// turning on its own parts.
	/// </summary>
	private void SetDefaultState() {
		mGoldButton.interactable = true;
		mDollarsButton.interactable = true;
		mItemsButton.interactable = true;
		mMarketButton.interactable = true;
		mChestsButton.interactable = true;

		mGoldSelected.SetActive(false);
		mGoldUnselected.SetActive(true);

		mDollarsSelected.SetActive(false);
		mDollarsUnselected.SetActive(true);

		mItemsSelected.SetActive(false);
		mItemsUnselected.SetActive(true);

		mMarketSelected.SetActive(false);
		mMarketUnselected.SetActive(true);

		mChestsSelected.SetActive(false);
		mChestsUnselected.SetActive(true);

		mGoldPage.SetActive(false);
		mDollarsPage.SetActive(false);
		mItemsPage.SetActive(false);
		mMarketPage.SetActive(false);
		mChestsPage.SetActive(false);
	}
}
