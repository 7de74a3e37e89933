/// <summary>
/// Main gun shells of each ship, per shell type, kept as earned and spent totals like Items, and
/// the shell type each ship fires first.
/// </summary>
public class Shells
{
    /// <summary>
    /// Grants the default counts only where a ship has never had an earned key for a shell type,
    /// so existing saves are left unchanged.
    /// </summary>
    public Shells()
    {
        foreach (string ship in Ships.sShipsName)
        {
            foreach (ShellType shellType in ShellTypeMethods.GetAllShellTypes())
            {
                if (!SavedData.Instance.HasKey(SaveKeys.GetShip_ShellsEarnedKey(ship, shellType)))
                {
                    EarnShells(ship, shellType, shellType.GetDefaultCount());
                }
            }
        }
    }

    /// <summary>
    /// The buy button refuses more shells above Constants.sMaxShellsCount; nothing here caps them.
    /// </summary>
    public void EarnShells(string ship, ShellType shellType, int amount)
    {
        string key = SaveKeys.GetShip_ShellsEarnedKey(ship, shellType);
        SavedData.Instance.SetInt(key, SavedData.Instance.GetInt(key, 0) + amount);
    }

    public void SpendShells(string ship, ShellType shellType, int amount)
    {
        string key = SaveKeys.GetShip_ShellsSpentKey(ship, shellType);
        SavedData.Instance.SetInt(key, SavedData.Instance.GetInt(key, 0) + amount);
    }

    public int ShellsCount(string ship, ShellType shellType)
    {
        return SavedData.Instance.GetInt(SaveKeys.GetShip_ShellsEarnedKey(ship, shellType), 0)
            - SavedData.Instance.GetInt(SaveKeys.GetShip_ShellsSpentKey(ship, shellType), 0);
    }

    /// <summary>
    /// Armor piercing (0) when none was chosen.
    /// </summary>
    public ShellType ActiveShellType(string ship)
    {
        return (ShellType)SavedData.Instance.GetInt(SaveKeys.GetShip_ActiveShellTypeKey(ship), (int)ShellType.ArmorPiercing);
    }

    public void SetActiveShellType(string ship, ShellType shellType)
    {
        SavedData.Instance.SetInt(SaveKeys.GetShip_ActiveShellTypeKey(ship), (int)shellType);
    }
}
