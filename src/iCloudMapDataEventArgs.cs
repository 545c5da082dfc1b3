/*
 * Event arguments carrying one key/value pair, its save format, and the entry ID and MapID it
 * belongs to.
 */
using System;

public class iCloudMapDataEventArgs : EventArgs
{
    public string Key;
    public string Value;
    public SaveGameFormat Format;
    public string EntryID;
    public MapID MapID;

    public iCloudMapDataEventArgs(string key, string value, SaveGameFormat format, string entryID, MapID mapID)
    {
        Key = key;
        Value = value;
        Format = format;
        EntryID = entryID;
        MapID = mapID;
    }
}
