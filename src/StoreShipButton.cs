/*
 * Drives one ship entry in the store list. SetShip must run first: it fetches the ship's data,
 * caches whether the level requirement is met, builds the star row, fills the static labels and
 * wires the click. After that, Update re-runs UpdateState about every 61 frames to restyle the
 * entry for ownership and selection. The button's interactability is checked every frame, so the
 * selected entry can't be clicked again. A click tells the shared StoreShipsScroller to make this
 * ship current, and the other store widgets read that choice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StoreShipButton : MonoBehaviour
{
    [SerializeField] Color mLockedBgColor;
    [SerializeField] Color mAcquiredBgColor;
    [SerializeField] Color mOnSaleBgColor;
    [SerializeField] Color mPremiumAcquiredBgColor;
    [SerializeField] Color mPremiumOnSaleBgColor;
    [SerializeField] Color mDailyRewardAcquiredBgColor;
    [SerializeField] Color mDailyRewardAwaitingBgColor;
    [SerializeField] Color mChestOnlyAcquiredBgColor;
    [SerializeField] Color mChestOnlyAwaitingBgColor;

    [SerializeField] Color mOwnedShipIconColor;
    [SerializeField] Color mOnSaleShipIconColor;
    [SerializeField] Color mLockedShipIconColor;

    [SerializeField] Image mBg;
    [SerializeField] Image mShipThumbnail;
    [SerializeField] Text mShipNameText;
    [SerializeField] Text mLevelText;
    [SerializeField] RankIconController mRankIcon;
    [SerializeField] GameObject mPremiumIcon;
    [SerializeField] Image mShipTypeImage;
    [SerializeField] Transform mShipStars;
    [SerializeField] Image mFlagImage;
    [SerializeField] Image mLockIcon;
    [SerializeField] Image mLockShadowIcon;
    [SerializeField] Image mSelectedFrameImage;

    Button mButton;

    StoreShipsScroller mShipsScroller;
    ShipData mShipData;
    string mShipName;
    bool mIsUnlockedByLevel;

    int mCheckFrames;

    Image[] mStars;

    #region Unity
    private void Update()
    {
        // The counter runs from 60 down to 0 between refreshes. It starts at 0, so UpdateState
        // runs on the first frame and then once every 61 frames.
        if (mCheckFrames <= 0)
        {
            mCheckFrames = 60;
            UpdateState();
        }
        else
        {
            --mCheckFrames;
        }

        // This is checked every frame rather than in the throttled refresh, so the current ship's
        // button disables as soon as the selection changes.
        bool isSelected = (mShipName == mShipsScroller.GetCurrentShip());
        mButton.interactable = !isSelected;
    }
    #endregion

    #region Events
    public void OnTriggered()
    {
        mShipsScroller.SetCurrentShip(mShipName);
    }
    #endregion

    #region Public methods
    public void SetShip(StoreShipsScroller shipsScroller, string shipName)
    {
        mShipData = ShipsData.Instance.GetShipData(shipName);
        mShipsScroller = shipsScroller;
        mShipName = shipName;
        // Cached once here; UpdateState reads this value instead of asking again.
        mIsUnlockedByLevel = PlayerShipsState.Instance.IsUnlockedByLevel(mShipName);

        mShipThumbnail.sprite = mShipData.GetShipThumbnailIcon();
        // The star container is expected to hold one template star. Cloning it count-1 times
        // leaves exactly count children; for example, 3 stars gives 2 clones and children 0 to 2.
        for (int i = 1; i < mShipData.GetStarsCount(); ++i)
        {
            GameObject.Instantiate(mShipStars.GetChild(0)).transform.SetParent(mShipStars, false);
        }
        // The star images are cached so UpdateState can recolor them without searching the
        // hierarchy.
        mStars = new Image[mShipData.GetStarsCount()];
        for (int i = 0; i < mShipData.GetStarsCount(); ++i)
        {
            mStars[i] = mShipStars.GetChild(i).GetComponent<Image>();
        }

        mShipNameText.text = mShipData.GetTranslatedFullName().ToUpper();
        // The unlock rank and level apply only to regular ships; premium and daily-reward ships
        // hide them.
        if (!mShipData.IsPremium() && mShipData.GetShipWeekInDailyReward() == ShipWeekInDailyReward.NotDailyRewardPrize)
        {
            mRankIcon.SetLevel(mShipData.GetMinimumLevelToUnlock());
            mLevelText.text = mShipData.GetMinimumLevelToUnlock().ToString();
            mRankIcon.gameObject.SetActive(true);
            mLevelText.gameObject.SetActive(true);
        }
        else
        {
            mRankIcon.gameObject.SetActive(false);
            mLevelText.gameObject.SetActive(false);
        }
        mPremiumIcon.SetActive(mShipData.IsPremium());
        mShipTypeImage.sprite = ShipTypeMethods.GetIcon(mShipData.GetShipType());
        mFlagImage.sprite = ShipFlagMethods.GetIcon(mShipData.GetShipFlag());

        mButton = GetComponent<Button>();
        mButton.onClick.AddListener(OnTriggered);
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Lock icons and the selected frame follow acquisition and selection. The icon tint is owned,
    /// locked-by-level or on-sale, and the background takes one color by the precedence below.
    /// </summary>
    void UpdateState()
    {
        bool isAcquired = PlayerShipsState.Instance.IsAcquired(mShipName);
        bool isPremium = mShipData.IsPremium();
        bool isChestOnly = mShipData.IsChestOnly();
        bool isLocked = !isAcquired;
        bool isSelected = (mShipName == mShipsScroller.GetCurrentShip());
        bool isDailyReward = (mShipData.GetShipWeekInDailyReward() != ShipWeekInDailyReward.NotDailyRewardPrize);

        // Checking activeSelf first skips SetActive calls when nothing has changed, since this
        // runs repeatedly.
        if (mLockIcon.gameObject.activeSelf != isLocked)
        {
            mLockIcon.gameObject.SetActive(isLocked);
        }

        if (mLockShadowIcon.gameObject.activeSelf != isLocked)
        {
            mLockShadowIcon.gameObject.SetActive(isLocked);
        }

        Color shipIconColor = Color.black;
        if (isAcquired)
        {
            shipIconColor = mOwnedShipIconColor;
        }
        else
        {
            // A ship that isn't owned uses the locked tint if its level requirement isn't met, and
            // the on-sale tint otherwise.
            if (!mIsUnlockedByLevel)
            {
                shipIconColor = mLockedShipIconColor;
            }
            else
            {
                shipIconColor = mOnSaleShipIconColor;
            }
        }

        for (int i = 0; i < mStars.Length; ++i)
        {
            mStars[i].color = shipIconColor;
        }
        mShipThumbnail.color = shipIconColor;
        // Text and small icons stay white and take only the tint's alpha, so a translucent tint
        // fades them without changing their color.
        mShipNameText.color = new Color(1, 1, 1, shipIconColor.a);
        mShipTypeImage.color = new Color(1, 1, 1, shipIconColor.a);
        mFlagImage.color = new Color(1, 1, 1, shipIconColor.a);

        if (mSelectedFrameImage.gameObject.activeSelf != isSelected)
        {
            mSelectedFrameImage.gameObject.SetActive(isSelected);
        }

        // For owned ships, premium wins over daily reward, which wins over chest-only; anything
        // else gets the plain acquired color.
        if (isAcquired)
        {
            if (isPremium)
            {
                mBg.color = mPremiumAcquiredBgColor;
                return;
            }
            else
            {
                if (isDailyReward)
                {
                    mBg.color = mDailyRewardAcquiredBgColor;
                    return;
                }
                else
                {
                    if (isChestOnly)
                    {
                        mBg.color = mChestOnlyAcquiredBgColor;
                        return;
                    }
                    else
                    {
                        mBg.color = mAcquiredBgColor;
                        return;
                    }
                }
            }
        }
        else
        {
            // For ships not owned, the level lock comes first, then daily reward, then chest-only.
            // Premium matters only in the final on-sale case, whereas the owned branch checks it
            // first.
            if (!mIsUnlockedByLevel)
            {
                mBg.color = mLockedBgColor;
                return;
            }
            else
            {
                if (isDailyReward)
                {
                    mBg.color = mDailyRewardAwaitingBgColor;
                    return;
                }
                else
                {
                    if (isChestOnly)
                    {
                        mBg.color = mChestOnlyAwaitingBgColor;
                        return;
                    }
                    else
                    {
                        mBg.color = isPremium ? mPremiumOnSaleBgColor : mOnSaleBgColor;
                        return;
                    }
                }
            }
        }

    }
    #endregion
}
