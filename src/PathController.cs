using System;
using System.Collections.Generic;
using UnityEngine;

public class PathController : MonoBehaviour
{
    public Vector2[] Positions;
    public float[] SegmentLength;
    public Vector2[] UnitVectors;

    [SerializeField] public List<LinkPathEntryPoint> EntryPointLinks;
    public List<LinkPathInfluencerPlaceHolder> InfluencerLinks;
    
    public int positionCount{
        get{
            return Positions == null ? 0 : Positions.Length;
        }
    }

    public Vector2 GetPosition(int index) { return Positions[index]; }
    public void SetPosition(int index, Vector2 newPos) { Positions[index] = newPos; }

    private void Awake()
    {}

    /// <summary>
    /// Simulates a walker travelling on a Path by checking if there is an entry point on the trajectory, and the influencer placeholders that will interact with the walker.
    /// The method returns the distance than can be traveled until an obstacle is met.
    /// If it didn't collide with an entry point, then the distance that will be returned will be the distance to travel at most in the paramters
    /// </summary>
    /// <param name="segmentIndex">The index of the path the walker is currently on</param>
    /// <param name="startingDistance">The distance the walker has already walked</param>
    /// <param name="distanceToTravel">The distance the walker is trying to travel</param>
    /// <param name="ignoreEntryPoint">Whether or not to ignore entry point, usefull when the entry point was already entered</param>
    /// <param name="orderedInfluencerPlaceHolders">The ordered influencer placeholders from closest to farthest that the walker will interact with</param>
    public float AttemptTravellingOnSegment(
        int segmentIndex,
        float startingDistance,
        float distanceToTravel,
        bool ignoreEntryPoint,
        out LinkPathEntryPoint closestOpenedLinkPathEntryPoint,
        out List<LinkPathInfluencerPlaceHolder>
            orderedInfluencerPlaceHolders
    )
    {
        LinkPathEntryPoint closestEntryPoint = null;
        float targetedDistance = startingDistance + distanceToTravel;

        /* If we don't ignore the entry point, figure out the closest entry point on the trajectory if it's not closed */
        if (!ignoreEntryPoint)
        {
            foreach (LinkPathEntryPoint entryPointLink in EntryPointLinks)
            {
                if (entryPointLink.SegmentIndex == segmentIndex
                    && entryPointLink.Distance > startingDistance
                    && entryPointLink.Distance <= targetedDistance
                    && entryPointLink.EntryPointController.Shop.IsOpen)
                {
                    if (closestEntryPoint == null ||
                        entryPointLink.Distance < closestEntryPoint.Distance)
                    {
                        closestEntryPoint = entryPointLink;
                    }
                }
            }
        }

        var distance = distanceToTravel;
        if (closestEntryPoint != null) // We do enter one 
        {
            distance = closestEntryPoint.Distance - startingDistance;
        }
        else if (SegmentLength[segmentIndex] < targetedDistance) // If not, the distance to travel is the rest of the path
        {
            distance = SegmentLength[segmentIndex] - startingDistance;
        }

        orderedInfluencerPlaceHolders = new List<LinkPathInfluencerPlaceHolder>();
        targetedDistance = startingDistance + distance;
        foreach (LinkPathInfluencerPlaceHolder influencerLink in InfluencerLinks)
        {
            if (influencerLink.SegmentIndex == segmentIndex
                && influencerLink.Distance > startingDistance
                && influencerLink.Distance <= targetedDistance)
            {
                orderedInfluencerPlaceHolders.Add(influencerLink);
            }
        }

        orderedInfluencerPlaceHolders.Sort((i1, i2) => i1.Distance.CompareTo(i2.Distance));

        closestOpenedLinkPathEntryPoint = closestEntryPoint;

        return distance;
    }

    public bool GetCoordAtDistance(float distance, out Vector2 coord)
    {
        bool success = false;
        coord = Vector2.zero;

        var tempDist = distance;
        for (var i = 0; i < SegmentLength.Length; i++)
        {
            if (SegmentLength[i] >= tempDist)
            {
                coord = GetPosition(i) + (tempDist * UnitVectors[i]);
                success = true;
                break;
            }
            else
            {
                tempDist -= SegmentLength[i];
            }
        }

        return success;
    }

    public Vector2 GetDepartureCoord()
    {
        return GetPosition(0);
    }

    public bool IsSegmentLeftToRight(int segmentIndex)
        => UnitVectors[segmentIndex].x >= 0;
}
