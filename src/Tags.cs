/// <summary>
/// Holds tag name constants, here the tag for the world camera.
/// </summary>
public class Tags
{
    public const string sWorldCamera = "WorldCamera";
}
