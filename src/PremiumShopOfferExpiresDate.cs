/*
 * Puts the given end-date text into its label unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PremiumShopOfferExpiresDate : MonoBehaviour
{
    [SerializeField]
    private Text mEndDate;

    public void SetDate(String date)
    {
        mEndDate.text = date;
    }
}
