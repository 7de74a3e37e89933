/*
 * Shows the assigned popup through PopupsManager when OnTiggered is invoked.
 */
using UnityEngine;

public class iOSMusicButton : MonoBehaviour
{
	[SerializeField] GameObject miOSMusicPopupController;
	
	
	public void OnTiggered()
	{
		PopupsManager.Instance.ShowPopup(miOSMusicPopupController);
	}
}
