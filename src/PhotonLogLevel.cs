using ExitGames.Client.Photon;


/// <summary>
/// Explicit values 0 to 2, ordered from least logging to most.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>Show only errors. Minimal logging.</summary>
    ErrorsOnly = 0,
    /// <summary>Logs warnings and errors. </summary>
    Informational = 1,
    /// <summary>Logs all, warnings, errors and some debug messages. Use for troubleshooting only.</summary>
    Full = 2
}
