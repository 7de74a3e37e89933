/*
 * Tracks heat that decides when hits set a ship on fire. High-explosive hits add 1 heat and ignite
 * once it passes a threshold, dive-bomber hits ignite with a 70% chance, and ManualUpdate cools
 * it. Each fire resets heat and raises the threshold by 4, so later fires take more hits. Init
 * must run first.
 */
using UnityEngine;

public class ShipFireIgnitionController
{
	private static float cMaxTemperature = 7;

	private Ship mShip;
	private float mHeat;
	private float mNextFireTemperature = cMaxTemperature;

	public void Init (Ship ship)
	{
		mShip = ship;
	}

	public void ManualUpdate ()
	{
		// Cooling is 0.2 per second plus up to 0.3 more as heat nears the threshold: heat 3.5
		// against 7 cools at 0.35 per second.
		mHeat -= Time.deltaTime * (0.2f + (Mathf.Clamp01(mHeat / mNextFireTemperature) * 0.3f));

		if (mHeat < 0)
		{
			mHeat = 0;
		}
	}

	public void OnHighExplosiveHit (Ship ownerShip)
	{
		if (mShip.GetState () == ShipState.Dead)
		{
			return;
		}

		if (mShip.GetInfluenceManger ().HasActiveInfluence (ShipInfluenceType.Fire))
		{
			return;
		}

		++mHeat;

		// With the starting threshold of 7, heat must reach 8, e.g. eight quick hits.
		if (mHeat > mNextFireTemperature)
		{
			mShip.AddInfluency (ShipInfluenceType.Fire, ownerShip);

			mHeat = 0;
			mNextFireTemperature += 4;
		}
	}

	public void OnDiveBomberHit (Ship ownerShip)
	{
		if (mShip.GetState () == ShipState.Dead)
		{
			return;
		}

		if (mShip.GetInfluenceManger ().HasActiveInfluence (ShipInfluenceType.Fire))
		{
			return;
		}

		if (MyMath.GetRandomFloat () < 0.7f)
		{
			mShip.AddInfluency (ShipInfluenceType.Fire, ownerShip);

			mHeat = 0;
			mNextFireTemperature += 4;
		}
	}
}
