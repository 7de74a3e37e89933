/*
 * Serializable pair of an amount and a currency; the amount is stored as the anti-cheat library's
 * ObscuredInt and passed in and out as a plain int.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class Price  {
    [SerializeField]
    private ObscuredInt     mObscuredValue;
    [SerializeField]
    private PriceCurrency   mCurrency;

    public void SetValue(int value) {
        mObscuredValue  = value;
    }

    public void SetCurrency(PriceCurrency currency) {
        mCurrency       = currency;
    }

    /// <summary>
    /// Converts the ObscuredInt back to a plain int on every read.
    /// </summary>
    public int GetValue() {
        return (int)mObscuredValue;
    }

    public PriceCurrency GetCurrency() {
        return mCurrency;
    }


}
