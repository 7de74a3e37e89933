using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of a chest's prizes: icon, name, count and a glow in the prize's rarity colour.
/// </summary>
public class ChestReelItem : MonoBehaviour
{
    [SerializeField] private Image mIcon;
    [SerializeField] private Text mName;
    [SerializeField] private Text mCount;
    [SerializeField] private Image mRarityGlow;

    /// <summary>
    /// A ship shows no count, premium days show "30 DAYS", the rest "+500".
    /// </summary>
    public void LoadItem(ChestProductPlacement item)
    {
        Sprite icon = item.GetIcon();
        mIcon.sprite = icon;
        mIcon.gameObject.SetActive(icon != null);
        mName.text = item.GetLocalizedName().ToUpper();

        switch (item.GetProductType())
        {
            case ChestProductType.Ship:
                mCount.text = string.Empty;
                break;
            case ChestProductType.PremiumAccount:
                mCount.text = item.GetCount() + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("Days").ToUpper();
                break;
            default:
                mCount.text = "+" + StringUtils.GetFormatedInt(item.GetCount());
                break;
        }

        // The first three rarities match the premium shop's, and Exclusive takes Special's place.
        mRarityGlow.color = ((PremiumShopProductRarity)(int)item.GetRarity()).GetColor();
    }
}
