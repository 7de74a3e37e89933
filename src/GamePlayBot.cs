/*
 * Drives an AI ship by building one helper object per task in Awake and ticking them from Update.
 * Difficulty comes from the local player's level. A weapon helper is created only when the ship
 * has at least one option of that weapon class, so those fields can stay null. Update does nothing
 * unless the battle is on and the ship is not dead, and then ticks items, then movement, then each
 * weapon helper that exists.
 */
using UnityEngine;

public class GamePlayBot : MonoBehaviour
{
    private Ship					mShip;
	private GamePlayBotItemsManager	mItemsManager;
	private GamePlayBotMovement		mMovement;
	private GamePlayBotMainGuns		mMainGuns;
	private GamePlayBotTorpedoes	mTorpedoes;
	private GamePlayBotAircraftCarrier mAircraftCarrier;
	private GamePlayBotInterceptors	mInterceptors;

	/// <summary>
	/// Maps the player's level to difficulty by thresholds: below 4 Dumb, 4 to 7 Beginner, 8 to 11
	/// Experienced, 12 and up Pro. For example, level 9 gives Experienced.
	/// </summary>
	public static GamePlayBotDifficultyLevel GetCurrentBotDifficultyLevel()
	{
		int playerLevel = GameData.Instance.GetPlayerData().CurrentLevel();
		if (playerLevel < 4)
		{
			return GamePlayBotDifficultyLevel.Dumb;
		}
		else if (playerLevel < 8)
		{
			return GamePlayBotDifficultyLevel.Beginner;
		}
		else if (playerLevel < 12)
		{
			return GamePlayBotDifficultyLevel.Experienced;
		}
		else
		{
			return GamePlayBotDifficultyLevel.Pro;
		}
	}

	void Awake()
    {
        // Expects a Ship component on the same GameObject; every helper is built around it.
        mShip = GetComponent<Ship>();
        ShipData shipData = mShip.GetShipData();

        GamePlayBotDifficultyLevel botLevel = GetCurrentBotDifficultyLevel();

        mItemsManager = new GamePlayBotItemsManager(mShip, botLevel);

        mMovement = new GamePlayBotMovement(mShip, botLevel);

        if (shipData.WeaponClassOptionsCount(ShipWeaponType.MainGun) > 0)
        {
            mMainGuns = new GamePlayBotMainGuns(mShip, botLevel);
        }

        if (shipData.WeaponClassOptionsCount(ShipWeaponType.Torpedo) > 0)
        {
            mTorpedoes = new GamePlayBotTorpedoes(mShip, botLevel);
        }

        if (shipData.WeaponClassOptionsCount(ShipWeaponType.CarrierWarplane) > 0)
        {
            mAircraftCarrier = new GamePlayBotAircraftCarrier(mShip, botLevel);
        }

        if (shipData.WeaponClassOptionsCount(ShipWeaponType.Interceptor) > 0)
        {
			mInterceptors = new GamePlayBotInterceptors(mShip, botLevel);
        }
    }
	
	void Update ()
    {
        if (!GamePlayStateMethods.BattleGoesOn(GamePlaySceneController.Instance.GetGamePlayState()))
		{
			return;
		}

		if (mShip.GetState() == ShipState.Dead)
		{
			return;
		}
		
		mItemsManager.ManualUpdate();
		mMovement.ManualUpdate();

		if (mMainGuns != null)
		{
			mMainGuns.ManualUpdate();
		}

		if (mTorpedoes != null)
		{
			mTorpedoes.ManualUpdate();
		}

		if (mAircraftCarrier != null)
		{
			mAircraftCarrier.ManualUpdate();
		}

		if (mInterceptors != null)
		{
			mInterceptors.ManualUpdate();
		}
	}
}
