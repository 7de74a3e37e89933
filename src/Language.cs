/// <summary>
/// Lists thirteen languages with explicit codes, from EN at 0 through ZH_TR at 12.
/// </summary>
public enum Language
{
    EN = 0,
    RU = 1,
    FR = 2,
    DE = 3,
    JA = 4,
    KO = 5,
    PT = 6,
    PT_BR = 7,
    ES = 8,
    ES_LatAm = 9,
    IT = 10,
    ZH_SM = 11,
    ZH_TR = 12
}
