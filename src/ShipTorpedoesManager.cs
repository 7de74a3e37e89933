/*
 * Holds the ship's active torpedo spread type, seeded by Init from the initial torpedo settings
 * and replaced through SetActiveSpreadType.
 */
using UnityEngine;

public class ShipTorpedoesManager {
    private Ship mShip;
    private TorpedoSpreadType mActiveSpreadType;

    public void Init(Ship ship, ShipInitialTorpedoes torpedoes) {
        mShip = ship;
        mActiveSpreadType = torpedoes.ActiveSpreadType();
    }

    public void SetActiveSpreadType(TorpedoSpreadType spreadType) {
        mActiveSpreadType = spreadType;
    }

    public TorpedoSpreadType ActiveSpreadType() {
        return mActiveSpreadType;
    }
}
