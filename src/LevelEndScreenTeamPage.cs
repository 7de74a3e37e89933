/*
 * Fills the end-of-level screen with one row per ship in each team's table and shows each team's
 * best player. Start uses the first child of each table as the first row and clones it for each
 * further ship. It then sorts the rows with ShipsComparator so the best ship comes first, and
 * reads the best player's name from that top row. GamePlayShipsManager and LanguageManager
 * instances must exist when Start runs.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;


public class LevelEndScreenTeamPage : MonoBehaviour
{   
    [SerializeField]
    private Text mPlayerTeamBestPlayer;

    [SerializeField]
    private Text mEnemyTeamBestPlayer;

    [SerializeField]
    private Transform mPlayerTeamTable;

    [SerializeField]
    private Transform mEnemyTeamTable;

    private void Start()
    {
        GamePlayShipsManager shipsInstance = GamePlayShipsManager.Instance;
        for (int i = 0; i < shipsInstance.PlayerTeamShipsCount(); ++i)
        {
            // Child 0 is both the first row and the template; later rows are copies of it,
            // parented with worldPositionStays false so they take the table's layout.
            LevelEndScreenTableEntry entry = mPlayerTeamTable.GetChild(0).GetComponent<LevelEndScreenTableEntry>();
            if (i != 0)
            {
                entry = Instantiate(entry);
                entry.transform.SetParent(mPlayerTeamTable, false);
            }
            entry.SetShip(shipsInstance.GetPlayerTeamShip(i));
        }
        for (int i = 0; i < shipsInstance.EnemyTeamShipsCount(); ++i)
        {
            LevelEndScreenTableEntry entry = mEnemyTeamTable.GetChild(0).GetComponent<LevelEndScreenTableEntry>();
            if (i != 0)
            {
                entry = Instantiate(entry);
                entry.transform.SetParent(mEnemyTeamTable, false);
            }
            entry.SetShip(shipsInstance.GetEnemyTeamShip(i));
        }
        Sort(mPlayerTeamTable);
        Sort(mEnemyTeamTable);
        // The localized "BestPlayer" text, upper-cased, is shown above the name line in each
        // header.
        string prefix = LanguageManager.Instance.GetTextValue("BestPlayer").ToUpper();
        // A team with zero ships leaves its template entry without a ship, so its best player
        // name stays empty.
        string playerTeamBestPlayerName = shipsInstance.PlayerTeamShipsCount() > 0 ? mPlayerTeamTable.GetChild(0).GetComponent<LevelEndScreenTableEntry>().GetShip().GetShipGamePlayData().GetPlayerName() : string.Empty;
        string enemyTeamBestPlayerName = shipsInstance.EnemyTeamShipsCount() > 0 ? mEnemyTeamTable.GetChild(0).GetComponent<LevelEndScreenTableEntry>().GetShip().GetShipGamePlayData().GetPlayerName() : string.Empty;
        mPlayerTeamBestPlayer.text = prefix + "\n<size=24><color=#F0F0F0FF>" + playerTeamBestPlayerName + "</color></size>";
        mEnemyTeamBestPlayer.text = prefix + "\n<size=24><color=#F0F0F0FF>" + enemyTeamBestPlayerName + "</color></size>";
    }

    /// <summary>
    /// Bubble sort on sibling order. When a pair is out of order (Compare above zero), the later
    /// row takes the earlier row's index, swapping the two, and passes repeat until one makes no
    /// swap. For rows with kills 1, 3, 2: pass one gives 3, 1, 2 then 3, 2, 1; pass two makes no
    /// swap and ends.
    /// </summary>
    private void Sort(Transform entries)
    {
        int count = entries.childCount;
        bool hasChanged = false;
        do
        {
            hasChanged = false;
            for (int i = 1; i < count; ++i)
            {
                LevelEndScreenTableEntry previous = entries.GetChild(i - 1).GetComponent<LevelEndScreenTableEntry>();
                LevelEndScreenTableEntry current = entries.GetChild(i).GetComponent<LevelEndScreenTableEntry>();
                if (ShipsComparator.Compare(previous.GetShip(), current.GetShip()) > 0)
                {
                    current.transform.SetSiblingIndex(previous.transform.GetSiblingIndex());
                    hasChanged = true;
                }
            }
        }
        while (hasChanged == true);
    }
}
