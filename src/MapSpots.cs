using UnityEngine;

/// <summary>
/// The start spots of a map's two sides: the children of "SpotsA" and of "SpotsB", each placed and
/// turned the way a ship starts. SetTeams says which team starts on which side.
/// </summary>
public class MapSpots : MonoBehaviour
{
    private Transform mSpotsA;
    private Transform mSpotsB;
    private int[] mOrderA;
    private int[] mOrderB;
    private bool mSidesSwapped;
    private ShipTeam mSpotATeam = ShipTeam.PlayerTeam;
    private ShipTeam mSpotBTeam = ShipTeam.EnemyTeam;

    public int TeamSpotsCount()
    {
        Cache();
        return mOrderA.Length;
    }

    public Transform GetSpotA(int i)
    {
        Cache();
        return mSidesSwapped ? mSpotsB.GetChild(mOrderB[i]) : mSpotsA.GetChild(mOrderA[i]);
    }

    public Transform GetSpotB(int i)
    {
        Cache();
        return mSidesSwapped ? mSpotsA.GetChild(mOrderA[i]) : mSpotsB.GetChild(mOrderB[i]);
    }

    public Transform GetSpotByTeam(ShipTeam team, int i)
    {
        if (team == mSpotATeam)
        {
            return GetSpotA(i);
        }
        if (team == mSpotBTeam)
        {
            return GetSpotB(i);
        }
        CSLog.ThrowException("Unknown team:" + team);
        return null;
    }

    public void SetTeams(ShipTeam spotATeam, ShipTeam spotBTeam)
    {
        mSpotATeam = spotATeam;
        mSpotBTeam = spotBTeam;
    }

    /// <summary>
    /// Offline battles: the two sides swap at random and the spots of each side are shuffled, so
    /// the fleets do not always start the same way.
    /// </summary>
    public void Randomize()
    {
        Cache();
        mSidesSwapped = MyMath.GetRandomInt(0, 1) == 1;
        Shuffle(mOrderA);
        Shuffle(mOrderB);
    }

    private void Cache()
    {
        if (mOrderA != null)
        {
            return;
        }
        mSpotsA = transform.Find("SpotsA");
        mSpotsB = transform.Find("SpotsB");
        // Both sides use the same number of spots.
        int count = Mathf.Min(mSpotsA.childCount, mSpotsB.childCount);
        mOrderA = new int[count];
        mOrderB = new int[count];
        for (int i = 0; i < count; i++)
        {
            mOrderA[i] = i;
            mOrderB[i] = i;
        }
    }

    private static void Shuffle(int[] order)
    {
        for (int i = order.Length - 1; i > 0; i--)
        {
            int j = MyMath.GetRandomInt(0, i);
            int swap = order[i];
            order[i] = order[j];
            order[j] = swap;
        }
    }
}
