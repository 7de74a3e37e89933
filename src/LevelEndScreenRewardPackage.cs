/*
 * Fills one reward card at the end of a level. A premium card first shows a +50% label. The card
 * then asks LevelEndRewardCalculator for gold, platinum, dollars and rank, passing the victory
 * state and the card's own mIsPremium flag. Each amount is written under a localized, upper-cased
 * heading in orange rich text. The card only displays amounts and grants nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class LevelEndScreenRewardPackage : MonoBehaviour 
{
    [SerializeField]private bool mIsPremium = false;
    [SerializeField]private Text mPremiumPercents = null;
    [SerializeField]private Text mGoldAmount = null;
    [SerializeField]private Text mPlatinumAmount = null;
    [SerializeField]private Text mDollarsAmount = null;
    [SerializeField]private Text mRankAmount = null;

    void Start()
    {
        if (mIsPremium == true)
        {
            // The 50 matches the half added for premium by each calculator method.
            mPremiumPercents.text = "+" + (50 * 1) + "%";
        }

        string gold = LanguageManager.Instance.GetTextValue("Gold").ToUpper();
        string platinum = LanguageManager.Instance.GetTextValue("Platinum").ToUpper();
        string dollars = LanguageManager.Instance.GetTextValue("Dollars").ToUpper();
        string rank = LanguageManager.Instance.GetTextValue("Rank").ToUpper();

        // Any state other than Victory gets the defeat amounts.
        bool isVictoty = GamePlaySceneController.Instance.GetGamePlayState() == GamePlayState.Victory;

        int goldAmount = LevelEndRewardCalculator.GetGoldBonus(isVictoty, mIsPremium);
        int platinumAmount = LevelEndRewardCalculator.GetPlatinumBonus(isVictoty, mIsPremium);
        int dollarsAmount = LevelEndRewardCalculator.GetDollarsBonus(isVictoty, mIsPremium);
        int rankAmount = LevelEndRewardCalculator.GetRankBonus(isVictoty, mIsPremium);

        mGoldAmount.text = "<size=18><color=#FF7900FF>" + gold + "</color></size>\n" + StringUtils.GetFormatedInt(goldAmount);
        mPlatinumAmount.text = "<size=18><color=#FF7900FF>" + platinum + "</color></size>\n" + StringUtils.GetFormatedInt(platinumAmount);
        mDollarsAmount.text = "<size=18><color=#FF7900FF>" + dollars + "</color></size>\n" + StringUtils.GetFormatedInt(dollarsAmount);
        mRankAmount.text = "<size=18><color=#FF7900FF>" + rank + "</color></size>\n" + StringUtils.GetFormatedInt(rankAmount);
    }
}
