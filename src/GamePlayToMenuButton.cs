/*
 * Shows its content once a player ship exists. From then on, Escape opens the exit notification,
 * but only when no popup is open, the notification is not fading, and the match has started.
 */
using UnityEngine;

public class GamePlayToMenuButton : MonoBehaviour
{
	[SerializeField]
	private GameObject mContent;

	private bool mStopTesting;

	private void Start ()
	{
		mContent.SetActive (false);
	}

	private void Update ()
	{
		if (mStopTesting == false) {
			if (GamePlayShipsManager.Instance.GetPlayerShip ()) {
				mStopTesting = true;
				mContent.SetActive (true);
			}
		}
		if (mStopTesting) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				if (PopupsManager.Instance.ActivePopups () == 0 && GamePlayExitNotification.Instance.IsFading () == false &&
				    GamePlayStateMethods.WasStarted (GamePlaySceneController.Instance.GetGamePlayState ())) {
					OnTriggered ();
				}
			}
		}
	}

	public void OnTriggered ()
	{
		GamePlayExitNotification.Instance.Show ();
	}
}
