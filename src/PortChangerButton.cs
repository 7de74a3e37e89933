/*
 * A port selection button: each frame it shows its check mark and glow only while its port is
 * current, and on press it makes its port current, refreshes the menu environment and resets the
 * menu camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class PortChangerButton : MonoBehaviour {

	[SerializeField] Port mPort;
	[SerializeField] Image mCheck;
	[SerializeField] Image mRectGlow;

	void Update() {
		Port currentPort = GameData.Instance.GetPortsManager().GetCurrentPort();
		bool isSelected = mPort == currentPort;

		// SetActive is called only when the state differs, so steady frames make no activation
		// calls.
		if(mCheck.gameObject.activeSelf != isSelected) {
			mCheck.gameObject.SetActive(isSelected);
		}
		if(mRectGlow.gameObject.activeSelf != isSelected) {
			mRectGlow.gameObject.SetActive(isSelected);
		}
	}

	public void OnTriggered () {
		Port currentPort = GameData.Instance.GetPortsManager().GetCurrentPort();
		// Pressing the port that is already current does nothing, so the environment and camera
		// are not reset.
		if(currentPort == mPort) {
			return;
		}

		GameData.Instance.GetPortsManager().SetCurrentPort(mPort);
		MenuEvironmentContent.UpdatePort();
		MenuShipController.Instance.ResetCamera();
	}
}
