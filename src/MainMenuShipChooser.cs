/*
 * Left and right arrows that switch the ship in use to the nearest acquired ship before or after
 * it in Ships.sShipsName order. The new ship is then spawned in the menu. An arrow is hidden when
 * there is no such ship in its direction.
 */
using UnityEngine;

public class MainMenuShipChooser : MonoBehaviour
{
	[SerializeField]
	private GameObject mLeftButton;
	[SerializeField]
	private GameObject mRightButton;
	// Use this for initialization
	void Start ()
	{
		UpdateButtonsState ();
	}
	
	public void OnLeftShipTriggered()
	{
		string leftShip = GetLeftShip ();
		if (leftShip != null)
		{
			PlayerShipsState.Instance.SetCurrentInUseShip (leftShip);
			MenuShipController.Instance.InstantiateCurrentInUseShip();
		}

		// The buttons are refreshed even when no switch happened.
		UpdateButtonsState ();
	}

	public void OnRightShipTriggered()
	{
		string rightShip = GetRightShip ();
		if (rightShip != null)
		{
			PlayerShipsState.Instance.SetCurrentInUseShip (rightShip);
			MenuShipController.Instance.InstantiateCurrentInUseShip();
		}

		UpdateButtonsState ();
	}

	private string GetLeftShip()
	{
		PlayerShipsState state = PlayerShipsState.Instance;
		string currentInUseShip = state.GetCurrentInUseShip ();
		
		// Scans from the end for the current ship and steps one past it. If the current ship is
		// not in the list, i ends at -1, the second loop never runs and null is returned.
		int i = Ships.sShipsName.Length - 1;
		for (; i >= 0 ; --i)
		{
			if (Ships.sShipsName[i] == currentInUseShip)
			{
				--i;
				break;
			}
		}

		for (; i >= 0 ; --i)
		{
			if (state.IsAcquired (Ships.sShipsName [i]))
			{
				return Ships.sShipsName[i];
			}
		}

		return null;
	}
	
	private string GetRightShip()
	{
		PlayerShipsState state = PlayerShipsState.Instance;
		string currentInUseShip = state.GetCurrentInUseShip ();
		
		// Mirrors GetLeftShip going forward. If the current ship is not found, i ends at Length
		// and the result is null.
		int i = 0;
		for (; i < Ships.sShipsName.Length ; ++i)
		{
			if (Ships.sShipsName[i] == currentInUseShip)
			{
				++i;
				break;
			}
		}
		
		for (; i < Ships.sShipsName.Length ; ++i)
		{
			if (state.IsAcquired (Ships.sShipsName [i]))
			{
				return Ships.sShipsName[i];
			}
		}
		
		return null;
	}

	private void UpdateButtonsState()
	{
		bool enableLeftButton = GetLeftShip () != null;
		if (mLeftButton.activeSelf != enableLeftButton)
		{
			mLeftButton.SetActive (enableLeftButton);
		}
		
		bool enableRightButton = GetRightShip () != null;
		if (mRightButton.activeSelf != enableRightButton)
		{
			mRightButton.SetActive (enableRightButton);
		}
	}
}
