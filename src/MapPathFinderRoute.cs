/*
 * Holds an ordered list of world positions that form a route, plus the index of the point nearest
 * a given position. Points are appended with Add, reversed in place with Reverse and read back by
 * index. Clear empties both the list and the index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapPathFinderRoute
{
    private List <Vector3> mPoints;
    /// <summary>
    /// Neither Add nor Reverse updates this, so after Reverse it may point at a different point
    /// until UpdateCurrentPoint runs again.
    /// </summary>
    private int            mCurrentPoint;

    //==========================================================================
    public MapPathFinderRoute()
    {
        this.mPoints = new List <Vector3>();
    }

    //==========================================================================
    public void Clear()
    {
        this.mCurrentPoint = 0;
        this.mPoints.Clear();
    }

    //==========================================================================
    public void UpdateCurrentPoint( Vector3 position )
    {
        this.mCurrentPoint = 0;

        // Reads element zero first, so calling this with no points throws
        // ArgumentOutOfRangeException.
        float closestDistance = Vector3.Distance( position, this.mPoints[this.mCurrentPoint] );

        for ( int i = 1; i < this.mPoints.Count; i++ )
        {
            float distance = Vector3.Distance( position, this.mPoints[i] );
            // Because the comparison is strict, ties keep the earlier index; for example,
            // distances 5, 3, 3 select index 1.
            if ( distance < closestDistance )
            {
                this.mCurrentPoint = i;
                closestDistance    = distance;
            }
        }
    }
    //==========================================================================
    public int GetCurrentPoint()
    {
        return this.mCurrentPoint;
    }

    //==========================================================================
    public void Add( Vector3 point )
    {
        this.mPoints.Add( point );
    }

    //==========================================================================
    public int PointsCount()
    {
        return this.mPoints.Count;
    }

    //==========================================================================
    public Vector3 GetPoint( int i )
    {
        return this.mPoints[i];
    }

    //==========================================================================
    public void Reverse()
    {
        // Reverses the list in place, so routes built from end to start can be walked forward.
        this.mPoints.Reverse();
    }
}
