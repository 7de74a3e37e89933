/*
 * Chest page that holds the chest reel and chest view windows. While it is enabled it swaps which
 * main-menu currencies are shown. It also opens the reel window for a chosen chest and starts
 * either a single or a multi spin.
 */
using UnityEngine;

public class ChestsPage : MonoBehaviour 
{
	[SerializeField]
	private ChestReelWindow mChestPage;
	[SerializeField]
	private ChestViewWindow mChestViewPage;

	private MainMenuCurrency mMenuCurrency;

	/// <summary>
	/// Found with FindObjectOfType on first use and cached, so the search is not repeated while the
	/// reference stays non-null.
	/// </summary>
	private MainMenuCurrency MenuCurrency
	{
		get
		{
			if(mMenuCurrency == null)
			{
				mMenuCurrency = FindObjectOfType<MainMenuCurrency>();
			}

			return mMenuCurrency;
		}
	}

	public ChestReelWindow GetPage()
	{
		return mChestPage;
	}	

	public ChestViewWindow GetViewPage()
	{
		return mChestViewPage;
	}	

	void OnEnable () 
	{
		MenuCurrency.SetCurrencyVisual(false, false, true);
	}

	void OnDisable () 
	{
		MenuCurrency.SetCurrencyVisual(true, true, false);
	}

	public void LoadReel(ChestReference chest, bool multiSpin = false)
	{
		ChestReelWindow page = GetPage();
		// The chest is loaded before the window is activated and spun, so the spin runs on that
		// chest's contents.
		page.LoadReel(chest);
		page.gameObject.SetActive(true);
		// A multi spin calls SpinCount and plays no sound here; only a single spin plays the
		// chest's open sound.
		if (multiSpin)
			page.SpinCount();
		else
		{
			page.Spin();	
			Sound2DManager.Instance.PlaySFX(chest.GetOpenSound());
		}

	}
}
