/*
 * A selectable shell-type button in the workshop that shows its normal or selected state and the
 * current ship's shell count for its type. Start hides it for ships with no main gun options.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkShopShellButton : MonoBehaviour
{
    [SerializeField] private ShellType mShellType;

    [SerializeField] private Text mCountText;
    [SerializeField] private GameObject mNormalState;
    [SerializeField] private GameObject mSelectedState;

    [SerializeField] private WorkShopSceneController mWorkShopController;

    private string mShipName;
    private ShipData mShipData;
    /// <summary>
    /// -1 makes the first frame write the count, unless the stored count is itself -1.
    /// </summary>
    private int mCurrentShells = -1;

    void Start()
    {
        mShipName = PlayerShipsState.Instance.GetCurrentInUseShip();
        mShipData = ShipsData.Instance.GetShipData(mShipName);

        if (mShipData.WeaponClassOptionsCount(ShipWeaponType.MainGun) == 0)
        {
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        bool isSelected = mWorkShopController.GetCurrentShellButton() == this;

        // SetActive is called only when a panel's state differs from the selection.
        if (mNormalState.activeSelf == isSelected)
        {
            mNormalState.SetActive(!isSelected);
        }

        if (mSelectedState.activeSelf != isSelected)
        {
            mSelectedState.SetActive(isSelected);
        }

        // The count is read by the ship name held in the data cached at Start, so it tracks that
        // ship.
        int shells = GameData.Instance.GetShells().ShellsCount(mShipData.GetName(), mShellType);
        if (shells != mCurrentShells)
        {
            mCurrentShells = shells;
            mCountText.text = StringUtils.GetFormatedInt(mCurrentShells);
        }
    }

    public ShellType GetShellType()
    {
        return mShellType;
    }
}
