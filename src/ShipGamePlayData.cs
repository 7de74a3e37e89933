using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Ship gameplay data.
/// </summary>
public class ShipGamePlayData
{
    private string mPlayerName;
    private int mPlayerLevel;
    private ShipTeam mTeam;
    private bool mIsLocalPlayer;
    private int mInTeamID;
    /// <summary>
    /// In-game IDs are packed into 8 bits (or 6 in warplane kill RPCs), so they must stay within
    /// those limits.
    /// </summary>
    private int mInGameID;
    /// <summary>
    /// Obscured so that the counters are not stored as plain ints in memory.
    /// </summary>
    private ObscuredInt mLocalDamageTaken;
    private ObscuredInt mDamageTaken;
    private ObscuredInt mDamageDone;
    private List<Ship> mKilledShips;
    private Ship mKiller;

    /// <summary>
    /// Constructor.
    /// </summary>
    public ShipGamePlayData()
    {
        mKilledShips = new List<Ship>();
    }

    /// <summary>
    /// Init Ship gameplay data with given values.
    /// </summary>
    /// <param name="playerName">Player name.</param>
    /// <param name="playerLevel">Player level.</param>
    /// <param name="team">Team.</param>
    /// <param name="isLocalPlayer">Flag indicates if this ship has been placed by local player.</param>
    /// <param name="inTeamID">In team numerical identificator.</param>
    /// <param name="inGameID">In game numerical identificator.</param>
    public void Init(string playerName, int playerLevel, ShipTeam team, bool isLocalPlayer, int inTeamID, int inGameID)
    {
        mPlayerName = playerName;
        mPlayerLevel = playerLevel;
        mTeam = team;
        mIsLocalPlayer = isLocalPlayer;
        mInTeamID = inTeamID;
        mInGameID = inGameID;
    }

    /// <summary>
    /// Get player name.
    /// </summary>
    /// <returns>Player name.</returns>
    public string GetPlayerName()
    {
        return mPlayerName;
    }

    /// <summary>
    /// Get player level.
    /// </summary>
    /// <returns>Player level.</returns>
    public int GetPlayerLevel()
    {
        return mPlayerLevel;
    }

    /// <summary>
    /// Get team used by player.
    /// </summary>
    /// <returns>Team used by player.</returns>
    public ShipTeam GetTeam()
    {
        return mTeam;
    }

    /// <summary>
    /// Get flag indicates if the ship was placed by local player.
    /// </summary>
    /// <returns>If true ship was placed by local player.</returns>
    public bool IsLocalPlayer()
    {
        return mIsLocalPlayer;
    }

    /// <summary>
    /// In team ID.
    /// </summary>
    /// <returns>In team ID.</returns>
    public int InTeamID()
    {
        return mInTeamID;
    }

    /// <summary>
    /// In game ID.
    /// </summary>
    /// <returns>In game ID.</returns>
    public int InGameID()
    {
        return mInGameID;
    }

    /// <summary>
    /// Is bot player.
    /// </summary>
    /// <returns>Is bot player.</returns>
    public bool IsBot()
    {
        // Offline, every non-local ship is a bot. Online, non-local ships are remote players, so
        // this returns false.
        return !mIsLocalPlayer && !GamePlaySceneController.IsOnline();
    }

    /// <summary>
    /// Add to local player damage taken.
    /// </summary>
    /// <param name="value">Value that should be added.</param>
    public void AddLocalDamageTaken(int value)
    {
        mLocalDamageTaken += value;
    }

    /// <summary>
    /// Get Local player damage taken.
    /// </summary>
    /// <returns>Damage taken.</returns>
    public int GetLocalDamageTaken()
    {
        return mLocalDamageTaken;
    }

    /// <summary>
    /// Add to Player Damage Taken.
    /// </summary>
    /// <param name="value">Value that should be added.</param>
    public void AddDamageTaken(int value)
    {
        // Called when a DmgDon RPC arrives for this ship.
        mDamageTaken += value;
    }

    /// <summary>
    /// Player damage taken.
    /// </summary>
    /// <returns>Damage taken.</returns>
    public int GetDamageTaken()
    {
        return mDamageTaken;
    }

    /// <summary>
    /// Add to Player Damage Done.
    /// </summary>
    /// <param name="value">Value that should be added.</param>
    public void AddDamageDone(int value)
    {
        mDamageDone += value;
    }

    /// <summary>
    /// Player damage Done.
    /// </summary>
    /// <returns>Damage Done.</returns>
    public int GetDamageDone()
    {
        return mDamageDone;
    }

    /// <summary>
    /// Add to killed ship.
    /// </summary>
    /// <param name="ship">Killed ship.</param>.
    public void AddKilledShip(Ship ship)
    {
        // Duplicates are not checked, so the same ship can be added twice.
        mKilledShips.Add(ship);
    }

    /// <summary>
    /// Killed ship count.
    /// </summary>
    /// <returns>Killeds ship count.</returns>
    public int KilledShips()
    {
        return mKilledShips.Count;
    }

    /// <summary>
    /// Get killed ship.
    /// </summary>
    /// <param name="i">Index.</param>
    /// <returns>Killed ship.</returns>.
    public Ship GetKilledShip(int i)
    {
        // Throws for an index outside 0 to KilledShips() - 1.
        return mKilledShips[i];
    }

    /// <summary>
    /// Sets the killer of player. 
    /// </summary>
    /// <param name="ship">Kille ship.</param>
    public void SetKiller(Ship ship)
    {
        mKiller = ship;
    }

    /// <summary>
    /// Gets the killer ship.
    /// </summary>
    /// <returns>Killer ship, null if not exists.</returns>
    public Ship GetKiller()
    {
        // Null until SetKiller is called.
        return mKiller;
    }
}
