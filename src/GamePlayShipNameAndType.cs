/*
 * Fills in the player ship's translated name in upper case and its type icon, on the first frame
 * the ship exists. Both stay hidden until then, and after that Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayShipNameAndType : MonoBehaviour {

    [SerializeField]
    private Text mShipName;

    [SerializeField]
    private Image mShipTypeIcon;

    private bool mInited;

	void Start()
    {
        mShipName.enabled = false;
        mShipTypeIcon.enabled = false;
	}
	
	void Update ()
    {
        if (mInited)
        {
            return;
        }

        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();
        if (!playerShip)
        {
            return;
        }

        mShipName.enabled = true;
        mShipTypeIcon.enabled = true;
        mShipName.text = playerShip.GetShipData().GetTranslatedFullName().ToUpper();
        mShipTypeIcon.sprite = ShipTypeMethods.GetIcon(playerShip.GetShipData().GetShipType());

        mInited = true;
	}
}
