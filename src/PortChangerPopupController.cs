/*
 * A popup that shows the current port's localized, upper-cased name and rewrites the label only
 * when the port changes.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PortChangerPopupController : PopupBase {

	[SerializeField] Text mCurrentPort;

	Port mLastPort;
	bool mInited;

	protected override void Update () {
		Port currentPort = GameData.Instance.GetPortsManager().GetCurrentPort();
		// mInited forces the label to be written on the first frame, even if the current port
		// equals mLastPort's default value.
		if(!mInited || currentPort != mLastPort) {
			mInited = true;
			mLastPort = currentPort;

			mCurrentPort.text = LanguageManager.Instance.GetTextValue(currentPort.GetNameKey()).ToUpper();
		}

		base.Update();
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
