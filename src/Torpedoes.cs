/// <summary>
/// The torpedo spread each ship launches with.
/// </summary>
public class Torpedoes
{
    /// <summary>
    /// Wide (0) when none was chosen.
    /// </summary>
    public TorpedoSpreadType ActiveSpreadType(string ship)
    {
        return (TorpedoSpreadType)SavedData.Instance.GetInt(SaveKeys.GetShip_ActiveSpreadTypeKey(ship), (int)TorpedoSpreadType.Wide);
    }

    public void SetActiveSpreadType(string ship, TorpedoSpreadType spreadType)
    {
        SavedData.Instance.SetInt(SaveKeys.GetShip_ActiveSpreadTypeKey(ship), (int)spreadType);
    }
}
