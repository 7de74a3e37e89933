using UnityEngine;

/// <summary>
/// This battle's statistics, one block per weapon plus skill and team play. Callers add to the
/// blocks during the battle; ApplyStatistics adds them once to the saved totals.
/// </summary>
public class GamePlayStatistics : MonoBehaviour
{
    private static GamePlayStatistics sInstance;

    private StatisticsMainGuns mStatisticsMainGuns;
    private StatisticsAntiShipGuns mStatisticsAntiShipGuns;
    private StatisticsAntiAircraftGuns mStatisticsAntiAircraftGuns;
    private StatisticsInterceptors mStatisticsInterceptors;
    private StatisticsTorpedoes mStatisticsTorpedoes;
    private StatisticsTorpedoBombers mStatisticsTorpedoBombers;
    private StatisticsDiveBombers mStatisticsDiveBombers;
    private StatisticsSkill mStatisticsSkill;
    private StatisticsTeamPlay mStatisticsTeamPlay;

    private bool mBattleEndedForPlayer;
    private bool mApplied;

    public static GamePlayStatistics Instance
    {
        get { return sInstance; }
    }

    void Awake()
    {
        sInstance = this;

        // Fresh blocks start at zero: they hold this battle only, not the saved totals.
        mStatisticsMainGuns = new StatisticsMainGuns();
        mStatisticsAntiShipGuns = new StatisticsAntiShipGuns();
        mStatisticsAntiAircraftGuns = new StatisticsAntiAircraftGuns();
        mStatisticsInterceptors = new StatisticsInterceptors();
        mStatisticsTorpedoes = new StatisticsTorpedoes();
        mStatisticsTorpedoBombers = new StatisticsTorpedoBombers();
        mStatisticsDiveBombers = new StatisticsDiveBombers();
        mStatisticsSkill = new StatisticsSkill();
        mStatisticsTeamPlay = new StatisticsTeamPlay();
    }

    public StatisticsMainGuns GetStatisticsMainGuns() { return mStatisticsMainGuns; }
    public StatisticsAntiShipGuns GetStatisticsAntiShipGuns() { return mStatisticsAntiShipGuns; }
    public StatisticsAntiAircraftGuns GetStatisticsAntiAircraftGuns() { return mStatisticsAntiAircraftGuns; }
    public StatisticsInterceptors GetStatisticsInterceptors() { return mStatisticsInterceptors; }
    public StatisticsTorpedoes GetStatisticsTorpedoes() { return mStatisticsTorpedoes; }
    public StatisticsTorpedoBombers GetStatisticsTorpedoBombers() { return mStatisticsTorpedoBombers; }
    public StatisticsDiveBombers GetStatisticsDiveBombers() { return mStatisticsDiveBombers; }
    public StatisticsSkill GetStatisticsSkill() { return mStatisticsSkill; }
    public StatisticsTeamPlay GetStatisticsTeamPlay() { return mStatisticsTeamPlay; }

    /// <summary>
    /// A ship destroyed by the local player: one kill for skill and one for the weapon that did it.
    /// Fire and flooding count for skill only.
    /// </summary>
    public void OnKill(ShipDieReason reason, Ship victim)
    {
        mStatisticsSkill.mKills += 1;
        switch (reason)
        {
            case ShipDieReason.MainGuns:
                mStatisticsMainGuns.mKills += 1;
                break;
            case ShipDieReason.AntiShipGuns:
                mStatisticsAntiShipGuns.mKills += 1;
                break;
            case ShipDieReason.Torpedo:
                mStatisticsTorpedoes.mKills += 1;
                break;
            case ShipDieReason.TorpedoBomber:
                mStatisticsTorpedoBombers.mKills += 1;
                break;
            case ShipDieReason.DiveBomber:
                mStatisticsDiveBombers.mKills += 1;
                break;
            case ShipDieReason.InfluenceFire:
            case ShipDieReason.InfluenceFlooding:
            case ShipDieReason.Leave:
                break;
            default:
                CSLog.ThrowException("Unknown die reason:" + (int)reason);
                break;
        }
    }

    /// <summary>
    /// Damage dealt by the local player: added to skill, and as one hit plus the damage to the
    /// weapon that dealt it. Fire and flooding add to skill only.
    /// </summary>
    public void OnDamaged(ShipDieReason reason, int damage, Ship victim)
    {
        mStatisticsSkill.mDamage += damage;
        switch (reason)
        {
            case ShipDieReason.MainGuns:
                mStatisticsMainGuns.mHits += 1;
                mStatisticsMainGuns.mDamage += damage;
                break;
            case ShipDieReason.AntiShipGuns:
                mStatisticsAntiShipGuns.mHits += 1;
                mStatisticsAntiShipGuns.mDamage += damage;
                break;
            case ShipDieReason.Torpedo:
                mStatisticsTorpedoes.mHits += 1;
                mStatisticsTorpedoes.mDamage += damage;
                break;
            case ShipDieReason.TorpedoBomber:
                mStatisticsTorpedoBombers.mHits += 1;
                mStatisticsTorpedoBombers.mDamage += damage;
                break;
            case ShipDieReason.DiveBomber:
                mStatisticsDiveBombers.mHits += 1;
                mStatisticsDiveBombers.mDamage += damage;
                break;
            case ShipDieReason.InfluenceFire:
            case ShipDieReason.InfluenceFlooding:
            case ShipDieReason.Leave:
                break;
            default:
                CSLog.ThrowException("Unknown die reason:" + (int)reason);
                break;
        }
    }

    public void OnDie()
    {
        // Set, not incremented: one battle holds at most one death.
        mStatisticsSkill.mDeaths = 1;
    }

    /// <summary>
    /// Records the seconds the player spent in this battle; only the first call counts.
    /// </summary>
    public void OnBattleEndForPlayer()
    {
        if (mBattleEndedForPlayer)
        {
            return;
        }
        mBattleEndedForPlayer = true;
        mStatisticsSkill.mTime = GamePlaySceneController.Instance.SecondsInBattle();
    }

    /// <summary>
    /// Adds this battle's blocks to the saved totals. Runs once per battle; a player still alive
    /// at that point has the battle time recorded now.
    /// </summary>
    public void ApplyStatistics()
    {
        if (mApplied)
        {
            return;
        }
        mApplied = true;
        OnBattleEndForPlayer();

        StatisticsMainGuns mainGuns = new StatisticsMainGuns();
        mainGuns.Load();
        mainGuns.Add(mStatisticsMainGuns);
        mainGuns.Save();

        StatisticsAntiShipGuns antiShipGuns = new StatisticsAntiShipGuns();
        antiShipGuns.Load();
        antiShipGuns.Add(mStatisticsAntiShipGuns);
        antiShipGuns.Save();

        StatisticsAntiAircraftGuns antiAircraftGuns = new StatisticsAntiAircraftGuns();
        antiAircraftGuns.Load();
        antiAircraftGuns.Add(mStatisticsAntiAircraftGuns);
        antiAircraftGuns.Save();

        StatisticsInterceptors interceptors = new StatisticsInterceptors();
        interceptors.Load();
        interceptors.Add(mStatisticsInterceptors);
        interceptors.Save();

        StatisticsTorpedoes torpedoes = new StatisticsTorpedoes();
        torpedoes.Load();
        torpedoes.Add(mStatisticsTorpedoes);
        torpedoes.Save();

        StatisticsTorpedoBombers torpedoBombers = new StatisticsTorpedoBombers();
        torpedoBombers.Load();
        torpedoBombers.Add(mStatisticsTorpedoBombers);
        torpedoBombers.Save();

        StatisticsDiveBombers diveBombers = new StatisticsDiveBombers();
        diveBombers.Load();
        diveBombers.Add(mStatisticsDiveBombers);
        diveBombers.Save();

        StatisticsSkill skill = new StatisticsSkill();
        skill.Load();
        skill.Add(mStatisticsSkill);
        skill.Save();

        StatisticsTeamPlay teamPlay = new StatisticsTeamPlay();
        teamPlay.Load();
        teamPlay.Add(mStatisticsTeamPlay);
        teamPlay.Save();
    }
}
