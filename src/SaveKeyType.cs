 /// <summary>Choose between key types for saving preferences.</summary>
public enum SaveKeyType
{
    /// <summary>Denotes that the prefs variable is not defined.</summary>
    NoKey = 0,
    /// <summary>Specifies that the prefs be saved as string.</summary>
    String,
    /// <summary>Indicates that the prefs be saved as int.</summary>
    Int,
    /// <summary>Indicates that the prefs be saved as float.</summary>
    Float,
    /// <summary>Indicates that the prefs be saved as long.</summary>
    Long,
    /// <summary>Indicates that the prefs be saved as boolean.</summary>
    Bool,
    /// <summary>Indicates that the prefs be saved as DateTime.</summary>
    DateTime
}
