/// <summary>
/// Chooses a loading effect style: Rotate 0 or Filled 1.
/// </summary>
public enum LoadingEffectType
{
    Rotate,
    Filled
}
