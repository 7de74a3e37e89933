/// <summary>
/// Three parallel ObscuredFloat tables of influence settings: durations, working times and damage
/// values. In each table entry 0 is zero and entries 1 and 2 are equal.
/// </summary>
public static class ShipInfluenceSettings
{
    /// <summary>
    /// Each float literal is converted to ObscuredFloat. The array references are readonly, but
    /// their elements can still be reassigned.
    /// </summary>
    public static readonly CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat[] mInfluenceDuration = new CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat[] { ((CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)0f), ((CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)90f), ((CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)90f) };
    public static readonly CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat[] mInfluenceWorkingTime = new CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat[] { ((CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)0f), ((CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)2f), ((CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)2f) };
    public static readonly CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat[] mInfluenceDamageValue = new CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat[] { ((CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)0f), ((CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)0.00677f), ((CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)0.00677f) };
}
