/*
 * Shows a product's icon and its uppercased localized name, with a count line in orange. When the
 * icon has an AspectRatioFitter, it is matched to the product's ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class PremiumShopItemDetailsWidget : MonoBehaviour
{
    /// <summary>
    /// An ico picture of the offer.
    /// </summary>
    [SerializeField]
    private Image mIcon;

    /// <summary>
    /// A text element.
    /// </summary>
    [SerializeField]
    private Text mText;

    private PremiumShopProduct mProduct;

    public void SetProduct(PremiumShopProduct product, string count)
    {
        mProduct = product;
        mIcon.sprite = mProduct.GetIcon();
        mText.text = mProduct.GetLocalizedName().ToUpper();
        // The count is shown exactly as given, on its own line.
        mText.text += "\n <color=orange>" + count + "</color>";

        var aspectRatioFitter = mIcon.GetComponent<AspectRatioFitter>();

        if (aspectRatioFitter != null)
        {
            aspectRatioFitter.aspectRatio = product.GetRatioSize();
        }
    }
}
