/// <summary>
/// Maps an influence type to its localization key. Only Fire and Flooding have keys, and every
/// other type gets an empty string.
/// </summary>
public static class ShipInfluenceTypeMethods
{
    public static string GetLocalizedKeys(this ShipInfluenceType type)
    {
        string result = string.Empty;

        switch(type)
        {
            case ShipInfluenceType.Fire:
                result = "InfluenceFire";
                break;

            case ShipInfluenceType.Flooding:
                result = "InfluenceFlooding";
                break;
        }

        return result;
    }
}
