/*
 * Holds at most one ShipInfluence per type for a ship, ticks each one every frame, and reacts to
 * their callbacks with effects, local alerts and damage. Init must run before Update or
 * AddInfluence does anything. AddInfluence extends an existing influence of that type by its
 * configured duration, or creates a new one, and records the latest initiator. Expiring an
 * influence stops its effect but leaves it in the list.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class ShipInfluenceManager : MonoBehaviour
{
	private Ship mCurrentShip;
	
	private List<ShipInfluence> mCurrentInfluenceList;
	private ShipInfluenceFXInstantiators mInfluenceInstantiator;
	
	private bool mInitialized = false;
	
	public void Init(Ship ship)
	{
		// Repeated calls are ignored, so the ship and FX instantiator are bound once.
		if(mInitialized)
			return;
		
		if(mCurrentInfluenceList == null)
			mCurrentInfluenceList = new List<ShipInfluence>();
		
		mCurrentShip = ship;
		mInfluenceInstantiator = GetComponentInChildren<ShipInfluenceFXInstantiators>();
		
		mInitialized = true;
	}
	
	public bool HasActiveInfluence(ShipInfluenceType type)
	{
		ShipInfluence influence = GetInfluence(type);
		
		// True only if an influence of this type exists and is still active.
		return influence != null && influence.IsActiveInfluence();
	}
	
	public ShipInfluence GetInfluence(ShipInfluenceType type)
	{
		foreach(ShipInfluence influence in mCurrentInfluenceList)
			if(influence.GetInfluenceType() == type)
				return influence;
		
		return null;
	}
	
	public void OnInfluenceStarted(ShipInfluence influence)
	{
		mInfluenceInstantiator.StartEffect(influence.GetInfluenceType(), 1f);
		
		// The siren and voice lines play only for the local ship.
		if(mCurrentShip.IsLocalShip())
		{
			mCurrentShip.GetShipSounds().PlaySiren();
			
			switch(influence.GetInfluenceType())
			{
			case ShipInfluenceType.Fire:
				GamePlayVoiceManager.Instance.OnFireOnShip();
				break;				
			case ShipInfluenceType.Flooding:
				GamePlayVoiceManager.Instance.OnFlooding();
				break;				
			}
		}
	}
	
	public void OnInfluenceEffectTime(ShipInfluence influence)
	{
		// Damage is applied only on the ship's controlling side.
		if(mCurrentShip.IsControllingShip())
		{
			ShipInfluenceType type = influence.GetInfluenceType();
			
			float influenceFraction = mCurrentShip.GetTotalHP();
			// Damage is a per-type share of total HP: for example, 1000 HP at 0.025 gives 25,
			// rounded up by CeilToInt.
			float totalInfluenceDamage =  influenceFraction * ShipInfluenceSettings.mInfluenceDamageValue[(int)type];
			// Any type other than flooding is reported as fire.
			ShipDieReason reason = ShipDieReason.InfluenceFire;
			if(type == ShipInfluenceType.Flooding)
				reason = ShipDieReason.InfluenceFlooding;
				
			mCurrentShip.OnInfluenceDamage(reason, influence.GetInitiatorShip(), Mathf.CeilToInt(totalInfluenceDamage));
		}
	}
	
	public void OnInfluenceExpired(ShipInfluence influence)
	{
		mInfluenceInstantiator.StopEffect(influence.GetInfluenceType());
	}
	
	private void Update()
	{
		if(!mInitialized)
			return;
		
		foreach(ShipInfluence influence in mCurrentInfluenceList)
			influence.Update();
	}
	
	public void RemoveInfluence(ShipInfluenceType type)
	{
		ShipInfluence influence = GetInfluence(type);
		if(influence != null)
		{
			// The influence is expired but stays in the list for GetInfluence and AddInfluence to
			// find.
			influence.Expire();
		}
	}

	public void AddInfluence(ShipInfluenceType type, Ship initiatorShip)
	{
		if(!mInitialized)
			return;
		
		ShipInfluence influence = GetInfluence(type);
		if(influence != null)
		{
			// An existing entry of the same type is extended rather than duplicated.
			influence.AddTime(ShipInfluenceSettings.mInfluenceDuration[(int)type]);
		}
		else
		{
			influence = new ShipInfluence(this, type);
			mCurrentInfluenceList.Add(influence);
		}
		
		// The latest initiator replaces any earlier one.
		influence.SetInitiatorShip(initiatorShip);
	}
}
