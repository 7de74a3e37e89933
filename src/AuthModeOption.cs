/// <summary>
/// Lists three auth modes, valued 0 to 2 in declared order.
/// </summary>
public enum AuthModeOption { Auth, AuthOnce, AuthOnceWss }
