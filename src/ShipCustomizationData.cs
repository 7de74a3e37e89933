/*
 * Holds the flag, signal and camouflage names chosen for a ship; Init sets all three and the
 * getters return them, and the reward calculator reads the signal and camouflage.
 */
using UnityEngine;

public class ShipCustomizationData
{
    private string mFlagName;
    private string mSignalName;
    private string mCamouflageName;

    public void Init(string flagName, string signalName, string camouflage)
    {
        mFlagName = flagName;
        mSignalName = signalName;
        mCamouflageName = camouflage;
    }

    public string GetFlagName()
    {
        return mFlagName;
    }

    public string GetSignalName()
    {
        return mSignalName;
    }

    public string GetCamouflageName()
    {
        return mCamouflageName;
    }
}
