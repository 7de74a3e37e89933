/*
 * Turns keyboard keys and public handlers into player-ship commands and per-frame camera movement.
 * W/S and the accelerate/reverse handlers step the ship's speed position, A/D set its turn
 * direction, and Q/E set a vertical direction. Each public handler also records a forward, side or
 * up flag, and Update calls the matching GamePlayCameraLook method on every frame that a flag
 * stays nonzero. Ship commands pass through shared guards that drop them while a carrier route is
 * being placed, outside battle, or when there is no fighting player ship.
 */
using UnityEngine;

public class GamePlayMovementController : MonoBehaviour {

    #region Variables

    [SerializeField]
    private GameObject mSpectateUpDown;

    [SerializeField]
    private AudioClip mChangeSpeedPositionSound;

	/// <summary>
	/// Time.time of the last accepted speed change. With cSpeedPositionChangeDuration it allows at
	/// most one change per 0.15 s, so two presses inside that window move the speed only once.
	/// </summary>
	private float mSpeedPositionChangeTime = 0.0f;
	private const float cSpeedPositionChangeDuration = 0.15f;

	/// <summary>
	/// Direction flags take -1, 0 or 1 and are read by Update every frame. Each is set on press and
	/// cleared to 0 on release.
	/// </summary>
	private int mCurrentUpDirection = 0;
	private int mCurrentForwardDirection = 0;
	private int mCurrentSideDirection = 0;

    #endregion
	#region Unity Methods

	private void Update() {
		// The vertical controls object is shown only while spectating, and this is checked again
		// every frame.
		mSpectateUpDown.SetActive(GamePlaySceneController.Instance.GetGamePlayState() == GamePlayState.Spectating);

		if(Input.GetKeyDown(KeyCode.W)) {
			OnAccelerateDown();
		}
		else
		if(Input.GetKeyUp(KeyCode.W)) {
			OnAccelerateUp();
		}

		if(Input.GetKeyDown(KeyCode.S)) {
			OnReverseDown();
		}
		else
		if(Input.GetKeyUp(KeyCode.S)) {
			OnReverseUp();
		}

		if(Input.GetKeyDown(KeyCode.A)) {
			OnTurnLeftDown();
		}
		else
		if(Input.GetKeyUp(KeyCode.A)) {
			OnTurnLeftUp();
		}

		if(Input.GetKeyDown(KeyCode.D)) {
			OnTurnRightDown();
		}
		else
		if(Input.GetKeyUp(KeyCode.D)) {
			OnTurnRightUp();
		}

		// Q and E share mCurrentUpDirection, so releasing either key sets it to 0 even if the
		// other key is still held.
		if(Input.GetKeyDown(KeyCode.Q)) {
			mCurrentUpDirection = -1;
		}
		else
		if(Input.GetKeyUp(KeyCode.Q)) {
			mCurrentUpDirection = 0;
		}

		if(Input.GetKeyDown(KeyCode.E)) {
			mCurrentUpDirection = 1;
		}
		else
		if(Input.GetKeyUp(KeyCode.E)) {
			mCurrentUpDirection = 0;
		}

		// These calls repeat on every frame that a flag stays nonzero, not once per press.
		if(mCurrentUpDirection == 1) {
			GamePlayCameraLook.Instance.OnMovementControllerUp();
		}
		else
		if(mCurrentUpDirection == -1) {
			GamePlayCameraLook.Instance.OnMovementControllerDown();
		}

		if(mCurrentForwardDirection == 1) {
			GamePlayCameraLook.Instance.OnMovementControllerForward();
		}
		else
		if(mCurrentForwardDirection == -1) {
			GamePlayCameraLook.Instance.OnMovementControllerBack();
		}

		if(mCurrentSideDirection == 1) {
			GamePlayCameraLook.Instance.OnMovementControllerRight();
		}
		else
		if(mCurrentSideDirection == -1) {
			GamePlayCameraLook.Instance.OnMovementControllerLeft();
		}
	}

	#endregion
	#region Public Methods

    public void OnAccelerateDown() {
        mCurrentForwardDirection = 1;

        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();

        // The request is relative to the ship's current speed position. For example, at position 3
        // it asks for 4, which SetShipSpeedPosition rejects.
        if (playerShip)
            SetShipSpeedPosition(playerShip.GetSpeedPosition() + 1);
    }

    public void OnAccelerateUp() {
        mCurrentForwardDirection = 0;
    }

    public void OnReverseDown() {
        mCurrentForwardDirection = -1;

        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();

        if (playerShip)
            SetShipSpeedPosition(playerShip.GetSpeedPosition() - 1);
    }

    public void OnReverseUp() {
        mCurrentForwardDirection = 0;
    }

    public void OnTurnLeftDown() {
        mCurrentSideDirection = -1;

        // The ship's turn sign is the opposite of the side flag: left sends +1 and right sends -1.
        SetShipTurnDirection(1);
    }

    public void OnTurnLeftUp() {
        mCurrentSideDirection = 0;

        // Releasing either turn key sends 0, which stops the turn even if the other key is still
        // held.
        SetShipTurnDirection(0);
    }

    public void OnTurnRightDown() {
        mCurrentSideDirection = 1;

        SetShipTurnDirection(-1);
    }

    public void OnTurnRightUp() {
        mCurrentSideDirection = 0;

        SetShipTurnDirection(0);
    }

    /// <summary>
    /// These set only the vertical flag, as Q and E do, and send no ship command. Update acts on
    /// the flag on the next frame.
    /// </summary>
    public void OnUpUp() {
        mCurrentUpDirection = 0;
    }

    public void OnUpDown() {
        mCurrentUpDirection = 1;
    }

    public void OnDownUp() {
        mCurrentUpDirection = 0;
    }

    public void OnDownDown() {
        mCurrentUpDirection = -1;
    }

    #endregion
    #region Private Methods

    private void SetShipSpeedPosition(int position) {
		// Speed positions run from -1 to 3. Requests outside that range are ignored, not clamped.
		if (position < -1 || position > 3) {
			return;
		}

		if (GamePlayCameraLook.Instance.GetState () == CameraState.CARRIER_ROUTE_PLACING) {
			return;
		}

        if (!GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()))
            return;

        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();

		if (playerShip == null || playerShip.GetState () != ShipState.Fighting) {
			return;
		}

		// A change accepted at 10.00 s blocks further requests until 10.15 s. The timestamp is
		// updated only when a change goes through.
		if (Time.time - mSpeedPositionChangeTime < cSpeedPositionChangeDuration) {
			return;
		}

		mSpeedPositionChangeTime = Time.time;

		playerShip.SetSpeedPosition(position);

        Sound2DManager.Instance.PlaySFX(mChangeSpeedPositionSound);
	}

	/// <summary>
	/// Uses the same guards as SetShipSpeedPosition but has no range check or cooldown, so turn
	/// changes apply at once, including the 0 sent on release.
	/// </summary>
	private void SetShipTurnDirection(int direction) {
		if (GamePlayCameraLook.Instance.GetState () == CameraState.CARRIER_ROUTE_PLACING) {
			return;
		}

        if (!GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()))
            return;

        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();

		if (playerShip == null || playerShip.GetState () != ShipState.Fighting) {
			return;
		}

		playerShip.SetTurnDirection(direction);
	}

	#endregion
}
