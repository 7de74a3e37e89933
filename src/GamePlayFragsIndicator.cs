/*
 * Turns each ship death or departure into a new frag message. The message is instantiated from a
 * prefab and parented under this transform, so the child count doubles as the number of messages
 * on screen. The death reason is mapped to a weapon category, and a player leaving gets its own
 * message form.
 */
using UnityEngine;
using SmartLocalization;

public class GamePlayFragsIndicator : MonoBehaviour
{
    public const float sMessageHeight = 20.0f;
    private static GamePlayFragsIndicator sInstance;
    [SerializeField]
    private GamePlayFragMessage mFragMessage;

    public static GamePlayFragsIndicator Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;
    }

    /// <summary>
    /// Counts every child of this transform, so any non-message child would be counted too.
    /// </summary>
    public int MessagesCount()
    {
        return transform.childCount;
    }

    public void OnShipDie(ShipDieReason reason, Ship killer, Ship killed)
    {
        GamePlayFragMessage fragMessage = Instantiate(mFragMessage) as GamePlayFragMessage;
        // Passing false keeps the prefab's local UI layout instead of preserving its world
        // position.
        fragMessage.transform.SetParent(transform, false);
        if (reason == ShipDieReason.Leave)
        {
            fragMessage.OnShipLeaveBattle(killed);
        }
        else if (reason == ShipDieReason.MainGuns)
        {
            fragMessage.OnShipKilled(killer, killed, GamePlayFragWeapon.MainGuns);
        }
        else if (reason == ShipDieReason.AntiShipGuns)
        {
            fragMessage.OnShipKilled(killer, killed, GamePlayFragWeapon.AntiShipSecondGuns);
        }
        else if (reason == ShipDieReason.Torpedo || reason == ShipDieReason.TorpedoBomber)
        {
            fragMessage.OnShipKilled(killer, killed, GamePlayFragWeapon.Torpedo);
        }
        else if (reason == ShipDieReason.DiveBomber)
        {
            fragMessage.OnShipKilled(killer, killed, GamePlayFragWeapon.Bomb);
        }
        else if (reason == ShipDieReason.InfluenceFire)
        {
            fragMessage.OnShipKilled(killer, killed, GamePlayFragWeapon.Fire);
        }
        else if (reason == ShipDieReason.InfluenceFlooding)
        {
            fragMessage.OnShipKilled(killer, killed, GamePlayFragWeapon.Flood);
        }
        else
        {
            // Reasons outside the handled cases are reported through CSLog.ThrowException with
            // their integer value.
            CSLog.ThrowException("Unknown die reason:" + (int)reason);
        }
    }
}
