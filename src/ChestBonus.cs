/// <summary>
/// Points collected toward the epic chest, read from the saved total.
/// </summary>
public class ChestBonus
{
    public int Bonus()
    {
        return SavedData.Instance.GetInt(SaveKeys.GetChestBonusKey(), 0);
    }
}
