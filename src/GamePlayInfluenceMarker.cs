/*
 * Each frame, shows or hides a label for one influence type on the player's ship. The label is
 * visible only when a player ship exists and its influence of that type is active. When hidden,
 * the marker has alpha 0 and is excluded from layout, so it takes up no space in its container.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayInfluenceMarker : MonoBehaviour
{
    #region Serialized Fields

    [SerializeField]
    Text mInfluenceNameText;

    [SerializeField]
    LayoutElement mLayoutElement;

    [SerializeField]
    CanvasGroup mCanvasGroup;

    [SerializeField]
    ShipInfluenceType mInfluenceSeekType = ShipInfluenceType.Fire;

    #endregion

    #region Monobehaviour Callbacks

    private void Update()
    {
        bool isActive = false;

        Ship playerShip = GamePlayShipsManager.Instance.GetPlayerShip();

        if (playerShip != null)
        {
            ShipInfluenceManager manager = playerShip.GetInfluenceManger();

            ShipInfluence influence = manager.GetInfluence(mInfluenceSeekType);

            isActive = (influence != null && influence.IsActiveInfluence());

            if(influence != null)
            {
                // The label text is rewritten every frame while the influence object exists, even
                // when the influence is inactive and the marker is hidden.
                mInfluenceNameText.text = SmartLocalization.LanguageManager.Instance.GetTextValue(mInfluenceSeekType.GetLocalizedKeys()).ToUpper();
            }
        }

        float targetAlpha = ((isActive == true) ? 1.0f : 0.0f);

        // These properties are written only when they differ from the target value, so frames with
        // no change leave them alone.
        if (mCanvasGroup.alpha != targetAlpha)
        {
            mCanvasGroup.alpha = targetAlpha;
        }

        if (mLayoutElement.ignoreLayout != !isActive)
        {
            mLayoutElement.ignoreLayout = !isActive;
        }
    }

    #endregion

}
