// Stands in for the game maker's native integrity helper (ZennoNiawareNative): every answer refuses — no store
// installer, the signature does not validate, the build counts as debuggable.
public class ZennoNiawareNative
{
    private static ZennoNiawareNative sInstance;

    public static ZennoNiawareNative Instance
    {
        get { return sInstance ?? (sInstance = new ZennoNiawareNative()); }
    }

    public string GetInstallerID()
    {
        return null;
    }

    public bool ValidateSignature(string sha1)
    {
        return false;
    }

    public bool IsDebuggable()
    {
        return true;
    }
}
