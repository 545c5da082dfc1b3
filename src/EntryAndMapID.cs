/*
 * Pairs an entry ID with a MapID and compares them by value, so equality needs both fields to
 * match. The hash is taken from a tuple of both fields.
 */
using System;

[Serializable]
public class EntryAndMapID : IEquatable<EntryAndMapID>
{
    public string EntryID;
    public MapID MapID;

    public EntryAndMapID()
    {
        EntryID = null;
        MapID = null;
    }
    public EntryAndMapID(string entryId, MapID mapID)
    {
        EntryID = entryId;
        MapID = mapID;
    }

    public bool Equals(EntryAndMapID other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other == null)
        {
            return false;
        }

        if (this == null)
        {
            return false;
        }

        // A null MapID on this side matches only a null MapID on the other side; for example ("a",
        // null) equals ("a", null) but not ("a", m).
        return EntryID == other.EntryID && (MapID?.Equals(other.MapID) ?? other.MapID is null);
    }

    public override int GetHashCode()
    {
        return (EntryID, MapID).GetHashCode();
    }
}
