/// <summary>
/// PayloadEncryption is 0; DatagramEncryption is fixed at 10, leaving a gap.
/// </summary>
public enum EncryptionMode
{
    /// <summary>Default mode: message payloads get encrypted on demand.</summary>
    PayloadEncryption,

    /// <summary>
    /// Datagram encryption mode.
    /// </summary>
    DatagramEncryption = 10
}
