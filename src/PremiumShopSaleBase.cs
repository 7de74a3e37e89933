using UnityEngine;

#region AdminPanelAdditional
/// <summary>
/// Base class for all daily offers classes
/// </summary>
public abstract class PremiumShopSaleBase : MonoBehaviour
{
    /// <summary>
    /// Method used to cache all daily offers into plsyer state.
    /// </summary>
    public virtual void UpdateOffer()
    {
        // Offers are cached before they are generated, because generation builds from the cached
        // offers.
        ChacheDialyOffers();

        GenerateOffers();
    }

    protected virtual void ChacheDialyOffers()
    {

    }

    /// <summary>
    /// Method used to generate daily offers from cached.
    /// </summary>
    protected virtual void GenerateOffers()
    {

    }
}
#endregion
