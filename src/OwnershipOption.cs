/// <summary>
/// Lists three ownership options: Fixed 0, Takeover 1 and Request 2.
/// </summary>
public enum OwnershipOption
{
    Fixed,
    Takeover,
    Request
}
