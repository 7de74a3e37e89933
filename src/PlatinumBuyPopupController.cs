/*
 * A popup with no setup of its own that closes from its close button or the back button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatinumBuyPopupController : PopupBase {

	protected override void Start () {
	}

	#region Events
	public void OnCloseTriggered () {
		Close();
	}

	public override void OnBackButton() {
		base.OnBackButton();
		OnCloseTriggered();
	}
	#endregion Events
}
