/*
 * Holds the workshop's current selection: at most one of a specification, weapon or shell button,
 * which the buy buttons and shell buttons read each frame. Awake loads the menu environment and
 * instantiates the in-use ship, and each selection instantiates the ship's weapons again.
 */
using UnityEngine;

public class WorkShopSceneController : MonoBehaviour
{
    [SerializeField] private Material mSelectedWeaponMat;
    [SerializeField] private WorkShopSpecificationButton mSpecificationButton;

    private WorkShopWeaponButton mWeaponButton;
    private WorkShopShellButton mShellButton;

    void Awake()
    {
        MenuEvironmentContent.Load();

        MenuShipController.Instance.InstantiateCurrentInUseShip();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (PopupsManager.Instance.ActivePopups() == 0)
            {
                OnBackTriggered();
            }
        }

        if (mWeaponButton)
        {
            Color c = mSelectedWeaponMat.color;
            // While a weapon is selected, the material's alpha pulses between 0 and 0.4, and every
            // renderer sharing this material pulses with it.
            c.a = (Mathf.Sin(Time.time * 8) + 1) * 0.5f * 0.4f;
            mSelectedWeaponMat.color = c;
        }
    }

    /// <summary>
    /// Each selection clears the other two, so the getters never report more than one button.
    /// </summary>
    public void OnSpecificationTriggered(WorkShopSpecificationButton button)
    {
        Ships.Instance.InstantiatePlayerWeapons(MenuShipController.Instance.GetCurrentShip());

        mSpecificationButton = button;
        mWeaponButton = null;
        mShellButton = null;
    }

    public void OnWeaponTriggered(WorkShopWeaponButton button)
    {
        Ships.Instance.InstantiatePlayerWeapons(MenuShipController.Instance.GetCurrentShip());

        mSpecificationButton = null;
        mWeaponButton = button;
        mShellButton = null;
    }

    public void OnShellTriggered(WorkShopShellButton button)
    {
        Ships.Instance.InstantiatePlayerWeapons(MenuShipController.Instance.GetCurrentShip());

        mSpecificationButton = null;
        mWeaponButton = null;
        mShellButton = button;
    }

    /// <summary>
    /// Returns to the previous scene; Escape calls this only when no popup is open.
    /// </summary>
    public void OnBackTriggered()
    {
        MySceneManager.PopScene(null);
    }

    public WorkShopSpecificationButton GetCurrentSpecificationButton()
    {
        return mSpecificationButton;
    }

    public WorkShopWeaponButton GetCurrentWeaponButton()
    {
        return mWeaponButton;
    }

    public WorkShopShellButton GetCurrentShellButton()
    {
        return mShellButton;
    }
}
