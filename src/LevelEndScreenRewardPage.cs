/*
 * Runs the end-of-level reward page each frame and grants the reward to the stored currency and
 * rank. Premium status is read from GameData on every frame. Without premium, the regular reward
 * state appears after its delay and the regular card is fully opaque. With premium, the premium
 * state and card take over and the get-premium button is hidden. Each reward kind is granted at
 * most once per page instance, guarded by mRegularRewarded and mPremiumRewarded. If premium
 * becomes active while the page is open, the premium reward is granted in addition to the regular
 * one already given.
 */
using UnityEngine;

public class LevelEndScreenRewardPage : MonoBehaviour 
{
    [SerializeField]private float mRegularRewardStateAppearDelay;
    [SerializeField]private float mPremiumRewardStateAppearDelay;
    [SerializeField]private CanvasGroup mRegularReward = null;
    [SerializeField]private GameObject mRegularRewardState = null;
    [SerializeField]private CanvasGroup mPremiumReward = null;
    [SerializeField]private GameObject mPremiumRewardState = null;
    [SerializeField]private GameObject mGetPremiumButton = null;
    [SerializeField]private GameObject mPremiumBuyPopup = null;

    float mTimeElapsed;
    bool mRegularRewarded;
    bool mPremiumRewarded;

    void Update()
    {
        // Seconds since the page began updating, compared against both appear delays.
        mTimeElapsed += Time.deltaTime;
        bool isPremiumActive = GameData.Instance.GetPremium().IsActive();

        // The activeSelf check keeps SetActive from being called again once the state is shown.
        if(!isPremiumActive && mTimeElapsed > mRegularRewardStateAppearDelay && !mRegularRewardState.activeSelf)
        {
            mRegularRewardState.SetActive(true);
        }

        if(isPremiumActive && mTimeElapsed > mPremiumRewardStateAppearDelay && !mPremiumRewardState.activeSelf)
        {
            mPremiumRewardState.SetActive(true);
        }

        // The inactive card is dimmed to 0.3 alpha rather than hidden.
        mRegularReward.alpha = (isPremiumActive)? 0.3f : 1.0f;
        mPremiumReward.alpha = (isPremiumActive)? 1.0f : 0.3f;

        mGetPremiumButton.SetActive(!isPremiumActive);

        // The flag is set in the same frame the reward is computed and granted, so later frames
        // skip this block.
        if (!isPremiumActive && !mRegularRewarded)
        {
            mRegularRewarded = true;

            bool isVictoty = GamePlaySceneController.Instance.GetGamePlayState() == GamePlayState.Victory;
            int goldAmount = LevelEndRewardCalculator.GetGoldBonus(isVictoty, false);
            int platinumAmount = LevelEndRewardCalculator.GetPlatinumBonus(isVictoty, false);
            int dollarsAmount = LevelEndRewardCalculator.GetDollarsBonus(isVictoty, false);
            int rankAmount = LevelEndRewardCalculator.GetRankBonus(isVictoty, false);
            SetReward(goldAmount, platinumAmount, dollarsAmount, rankAmount);
        }

        if (isPremiumActive && !mPremiumRewarded)
        {
            mPremiumRewarded = true;

            bool isVictoty = GamePlaySceneController.Instance.GetGamePlayState() == GamePlayState.Victory;
            int goldAmount = LevelEndRewardCalculator.GetGoldBonus(isVictoty, true);
            int platinumAmount = LevelEndRewardCalculator.GetPlatinumBonus(isVictoty, true);
            int dollarsAmount = LevelEndRewardCalculator.GetDollarsBonus(isVictoty, true);
            int rankAmount = LevelEndRewardCalculator.GetRankBonus(isVictoty, true);
            SetReward(goldAmount, platinumAmount, dollarsAmount, rankAmount);
        }
    }

    /// <summary>
    /// Button handler that opens the purchase popup only while premium is inactive.
    /// </summary>
    public void OnGetPremiumTriggered()
    {
        if (!GameData.Instance.GetPremium().IsActive())
        {
            PopupsManager.Instance.ShowPopup(mPremiumBuyPopup);
        }
    }

    /// <summary>
    /// Positive amounts are earned, and negative ones are spent by their absolute value; zero
    /// changes nothing. For example, -3 gold calls SpendGold(3).
    /// </summary>
    private void SetReward(int goldAmount, int platinumAmount, int dollarsAmount, int rankAmount)
    {
        if (goldAmount > 0)
        {
            GameData.Instance.GetCurrency().EarnGold(goldAmount);
        }
        else if (goldAmount < 0)
        {
            GameData.Instance.GetCurrency().SpendGold(-goldAmount);
        }

        if (platinumAmount > 0)
        {
            GameData.Instance.GetCurrency().EarnPlatinum(platinumAmount);
        }
        else if (platinumAmount < 0)
        {
            GameData.Instance.GetCurrency().SpendPlatinum(-platinumAmount);
        }

        if (dollarsAmount > 0)
        {
            GameData.Instance.GetCurrency().EarnDollars(dollarsAmount);
        }
        else if (dollarsAmount < 0)
        {
            GameData.Instance.GetCurrency().SpendDollars(-dollarsAmount);
        }

        if (rankAmount > 0)
        {
            GameData.Instance.GetPlayerData().EarnRank(rankAmount);
        }
        else if (rankAmount < 0)
        {
            GameData.Instance.GetPlayerData().SpendRank(-rankAmount);
        }
    }
}
