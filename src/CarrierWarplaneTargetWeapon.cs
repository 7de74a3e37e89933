/// <summary>
/// Lists warplane target weapons: None is 0, Torpedoes 1 and Bombs 2.
/// </summary>
public enum CarrierWarplaneTargetWeapon
{
    None = 0,
    Torpedoes = 1,
    Bombs = 2
}
