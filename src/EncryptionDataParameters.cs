/// <summary>
/// Byte codes 0 to 2; each constant must stay distinct from the others.
/// </summary>
public static class EncryptionDataParameters
{
    /// <summary>This identifies the mode used for encryption by type.</summary>
    public const byte Mode = 0;

    /// <summary>First part of the secret used for data encryption.</summary>
    public const byte Secret1 = 1;

    /// <summary>Second part of the secret used for data encryption.</summary>
    public const byte Secret2 = 2;
}
