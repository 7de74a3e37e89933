/*
 * Serialized settings for a weapon spot: look direction, outline material and a scale that
 * defaults to 1.
 */
using UnityEngine;

public class ShipWeaponSpotData : MonoBehaviour
{
    public ShipWeaponSpotLookDirection mLookDirection;
    public Material mOutlineMaterial;
    public float mScale = 1f;
}
