/*
 * Opens the market scene on its chests tab when the button is triggered.
 */
using UnityEngine;

public class StoreGetFromChestButton : MonoBehaviour {
	public void OnTriggered() {
		// Goto market->chests
		MarketTabs.SetCurrentTab(MarketTabs.Tab.Chests);
		MySceneManager.PushScene(Scenes.MARKET_SCENE);
	}
}
