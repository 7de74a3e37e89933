/// <summary>
/// Chooses a shell kind: ArmorPiercing 0 or HiExplosive 1.
/// </summary>
public enum ShellType
{
	ArmorPiercing,
	HiExplosive
}
