using System;
using UnityEngine;

[Serializable]
public class MapID : IEquatable<MapID>
{

    public string ID;
    public MilestoneEnum Milestone;

    public MapID()
    {
        ID = null;
        Milestone = MilestoneEnum.None;
    }

    public MapID(string id)
    {
        ID = id;
        Milestone = MilestoneEnum.None;
    }

    public MapID(string id, MilestoneEnum milestone)
    {
        ID = id;
        Milestone = milestone;
    }

    /// <summary>
    /// Implemenation of the IEquatable Interface
    /// </summary>
    public bool Equals(MapID other)
    {
        // Check whether the compared object references the same data. 
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Check whether the compared object is null. 
        if (other is null)
        {
            return false;
        }

        // Check whether the IDs and milestones are equal. 
        return ID == other.ID && Milestone == other.Milestone;
    }

    public override int GetHashCode()
    {
        return (ID, Milestone).GetHashCode();
    }

}
