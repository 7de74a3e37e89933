/*
 * Owns the active timed item effects of all ships and keeps them in step across the network.
 * OnItemActivated takes the synchronized time and builds the manager for the item type, keyed by
 * the ship's in-game ID. When the ship must send data, it also sends other clients an RPC with the
 * same time and ID so each builds the same manager. Update ticks every manager and removes
 * finished ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayItemsManager : Photon.PunBehaviour {

	//Singleton!
	private static GamePlayItemsManager sInstance = null;


	//=========================
	//Service
	//=========================

	List<GamePlayItemManager> mItems = new List<GamePlayItemManager>();

	//====================
	//Static properties
	//====================

	public static GamePlayItemsManager Instance
	{
	
		get
		{
		
			return sInstance;
		
		}
	
	}
	
	/// <summary>
	/// The last instance to run Awake becomes Instance; Instance is null before any Awake.
	/// </summary>
	void Awake()
	{
		
		//Init singleton!
		sInstance = this;
		
	}
	
	void Update()
	{

		for (int i = 0; i < mItems.Count; i++)
		{
		
			mItems[i].ManualUpdate();

			if (mItems[i].IsDone())
			{
			
				// The i-- keeps the item shifted into slot i from being skipped.
				mItems.RemoveAt(i);

				i--;
			
			}
		
		}
	
	}

	/// <summary>
	/// A linear scan that returns on the first match; activation does not check for duplicates, so
	/// one ship can hold several items of one type.
	/// </summary>
	public bool HasActiveItem(Ship ship, ItemType itemType)
	{
	
		for (int i = 0; i < mItems.Count; i++)
		{
		
			if (mItems[i].GetItemType() == itemType && mItems[i].GetShip() == ship)
			{
			
				return true;
			
			}
		
		}

		return false;
	
	}

	//****************************
	//Item activation
	//****************************

	public GamePlayItemManager OnItemActivated(Ship ship, ItemType itemType)
	{


		int startTime = GamePlaySyncronizedTimer.GetTime();

		int shipID = ship.GetShipGamePlayData().InGameID();



		GamePlayItemManager result = null;

		if (itemType == ItemType.ShipRepair)
		{
		
			result = InternalActivateShipRepair(shipID, startTime);

			if (ship.MustSendData())
			{
			
				// The ID is cast to short, so only IDs within -32768..32767 arrive unchanged; PUN
				// calls the method named in the string on the other clients.
				photonView.RPC("ItmShipRep", PhotonTargets.Others, startTime, (short)shipID);
			
			}
		
		}
		else if (itemType == ItemType.SpeedIncrease)
		{
		
			result = InternalActivateSpeedIncrease(shipID, startTime);

			if (ship.MustSendData())
			{
			
				photonView.RPC("ItmSpdInc", PhotonTargets.Others, startTime, (short)shipID);
			
			}
		
		}
		else if (itemType == ItemType.Extinguisher)
		{
		
			result = InternalActivateExtinguisher(shipID, startTime);

			if (ship.MustSendData())
			{
			
				photonView.RPC("ItmExt", PhotonTargets.Others, startTime, (short)shipID);
			
			}
		
		}
		else
		{
		
			CSLog.ThrowException("Unknown item:" + itemType);
		
		}

		return result;

	}

	GamePlayShipRepairItemManager InternalActivateShipRepair(int shipID, int startTime)
	{
	
		GamePlayShipRepairItemManager shipRepairManager = new GamePlayShipRepairItemManager(shipID, startTime);

		mItems.Add(shipRepairManager);

		return shipRepairManager;
	
	}
	
	GamePlaySpeedIncreaseItemManager InternalActivateSpeedIncrease(int shipID, int startTime)
	{
		
		GamePlaySpeedIncreaseItemManager shipRepairManager = new GamePlaySpeedIncreaseItemManager(shipID, startTime);
		
		mItems.Add(shipRepairManager);
		
		return shipRepairManager;

	}
	
	GamePlayExtinguisherItemManager InternalActivateExtinguisher(int shipID, int startTime)
	{
	
		GamePlayExtinguisherItemManager extinguisherManager = new GamePlayExtinguisherItemManager(shipID, startTime);
		
		mItems.Add(extinguisherManager);
		
		return extinguisherManager;
	
	}

	//RPC
	
	[PunRPC]
	void ItmShipRep(int startTime, short senderid)
	{
	
		// RPC handlers only build the local manager and send nothing, so activations do not bounce
		// back.
		InternalActivateShipRepair(senderid, startTime);
	
	}

	[PunRPC]
	void ItmSpdInc(int startTime, short senderid)
	{
	
		InternalActivateSpeedIncrease(senderid, startTime);
	
	}

	[PunRPC]
	void ItmExt(int startTime, short senderid)
	{
	
		InternalActivateExtinguisher(senderid, startTime);
	
	}

}
