/*
 * Tints a rank badge made of four arrows, a line and three stars from a 1-based rank level. Each
 * block of eight levels shares one colour from mColors, with the fourth and higher blocks sharing
 * the last colour. Within a block, more elements light up as the level rises, and the rest get a
 * faint black.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankIconController : MonoBehaviour
{
    [SerializeField]
    private Image mArrow1 = null;
    [SerializeField]
    private Image mArrow2 = null;
    [SerializeField]
    private Image mArrow3 = null;
    [SerializeField]
    private Image mArrow4 = null;

    [SerializeField]
    private Image mLine = null;

    [SerializeField]
    private Image mStar1 = null;
    [SerializeField]
    private Image mStar2 = null;
    [SerializeField]
    private Image mStar3 = null;

    [SerializeField]
    private Color[] mColors = null;

    /// <summary>
    /// Caches the last level applied so repeated calls with the same level skip recolouring; it
    /// starts at -1, so a first call with -1 does nothing.
    /// </summary>
    private int mLastLevel = -1;

    public void SetLevel(int level)
    {
        if( mLastLevel == level )
            return;

        mLastLevel = level;

        // Converts the 1-based level to 0-based. For example, level 14 becomes 13, which gives
        // localLevel 5 and colour index 1. A level of 0 gives a remainder of -1, so every element
        // stays inactive.
        level--;

        int localLevel  = level % 8;
        Color color     = mColors[ Mathf.Min(level / 8, 3) ];

        bool arrow1Active = false;
        bool arrow2Active = false;
        bool arrow3Active = false;
        bool arrow4Active = false;

        bool lineActive = false;

        bool star1Active = false;
        bool star2Active = false;
        bool star3Active = false;

        if(localLevel >= 0)
            arrow4Active = true;

        if(localLevel >= 1)
            arrow3Active = true;

        if(localLevel >= 2)
            arrow2Active = true;

        if(localLevel >= 3)
            arrow1Active = true;

        if(localLevel >= 4)
            lineActive = true;

        // The star checks are exclusive steps, not cumulative: 5 lights only the middle star, 6
        // lights the two outer stars, and 7 lights all three.
        if(localLevel >= 7)
        {
            star1Active = true;
            star2Active = true;
            star3Active = true;
        }
        else if(localLevel >= 6)
        {
            star1Active = true;
            star3Active = true;
        }
        else if(localLevel >= 5)
        {
            star2Active = true;
        }

        Color inactiveColor = new Color(0, 0, 0, 0.3f);

        mArrow1.color = arrow1Active ? color : inactiveColor;
        mArrow2.color = arrow2Active ? color : inactiveColor;
        mArrow3.color = arrow3Active ? color : inactiveColor;
        mArrow4.color = arrow4Active ? color : inactiveColor;

        mLine.color = lineActive ? color : inactiveColor;

        mStar1.color = star1Active ? color : inactiveColor;
        mStar2.color = star2Active ? color : inactiveColor;
        mStar3.color = star3Active ? color : inactiveColor;
    }
}
