/// <summary>
/// Defines two torpedo spread modes, with extension methods that map each mode to a string key and
/// to a spread angle: 20 for Wide and 6 for Narrow.
/// </summary>
public enum TorpedoSpreadType
{
    Wide,
    Narrow
}

public static class TorpedoSpreadTypeMethods
{
    public static string AsString(this TorpedoSpreadType spreadType)
    {
        switch (spreadType)
        {
            case TorpedoSpreadType.Wide:
                return "SpreadTypeWide";

            case TorpedoSpreadType.Narrow:
                return "SpreadTypeNarrow";
        }

        // Values outside the two members reach CSLog.ThrowException; the null return after it is
        // reached only if that call returns.
        CSLog.ThrowException("Unknown spread type:" + (int)spreadType);

        return null;
    }

    public static float GetAngle(this TorpedoSpreadType spreadType)
    {
        switch (spreadType)
        {
            case TorpedoSpreadType.Narrow:
                return 6f;

            case TorpedoSpreadType.Wide:
                return 20f;
        }

        CSLog.ThrowException("Unknown spread type: " + (int)spreadType);

        return 8f;
    }
}
