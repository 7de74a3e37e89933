/*
 * Creates one weapon button per class of the prefab's weapon type for the ship in use, and wires
 * each click to the workshop controller. The prefab reference itself serves as class 0, and its
 * copies get classes 1 through count minus one. For example, three classes give two copies plus
 * the prefab.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WorkShopWeaponClass : MonoBehaviour
{
	[SerializeField] private WorkShopSceneController mWorkShopController;

	[SerializeField] private WorkShopWeaponButton mWeaponButtonPrefab;

	void Start()
	{
		ShipWeaponType weaponType = mWeaponButtonPrefab.GetWeaponType();
		int count = ShipsData.Instance.GetShipData(PlayerShipsState.Instance.GetCurrentInUseShip()).WeaponClassOptionsCount(weaponType);

		for(int i = 1; i < count; i++)
		{
			WorkShopWeaponButton button = (WorkShopWeaponButton)Instantiate(mWeaponButtonPrefab);
			button.transform.SetParent(transform, false);
			button.Init(i);

			UnityEvent unityEvent = button.GetComponent<Button>().onClick;
			unityEvent.AddListener(() =>
			{
				mWorkShopController.OnWeaponTriggered(button);
			});
		}

		mWeaponButtonPrefab.Init(0);
		UnityEvent unityEvent1 = mWeaponButtonPrefab.GetComponent<Button>().onClick;
		unityEvent1.AddListener(() =>
		{
			mWorkShopController.OnWeaponTriggered(mWeaponButtonPrefab);
		});
	}
}
