/*
 * Lists five price currencies, from Dollars at 0 through Platinum at 4.
 */
using UnityEngine;

public enum PriceCurrency
{
	Dollars,
	Gold,
	Premium,
	Free,
    Platinum
}
