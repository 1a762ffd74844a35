/*
 * Keeps a short history of positions so the ball behind can trail this one by a fixed number of
 * physics steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FollowBall : MonoBehaviour
{
    public int distance = 8;
    public bool isActive;
    public FollowBall frontBall;
    public List<Vector3> positionList = new List<Vector3>();

    public void TestUpdate()
    {
        if (!isActive) return;

        transform.position = frontBall.GetNearestPosition();
    }

    Vector3 GetNearestPosition()
    {
        // This is called on the front ball, so until that ball's history fills, the follower snaps
        // onto the front ball's current position.
        if (positionList.Count <= distance)
            return transform.position;
        return positionList[0];
    }

    public void AddPosition(Vector3 pos)
    {
        positionList.Add(pos);
        // Keeps distance + 1 entries; with distance 8, entry 0 is the position from 8 steps before
        // the newest.
        if(positionList.Count > distance + 1)
        {
            positionList.RemoveRange(0, positionList.Count - distance - 1);            
        }

    }

    public void PrepareForPool()
    {
        this.isActive = false;
        this.positionList.Clear();
        this.frontBall = null;
    }

}
