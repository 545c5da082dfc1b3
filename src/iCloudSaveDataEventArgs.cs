/*
 * Event arguments carrying a key, its string value and the save format, each set by the
 * constructor.
 */
using System;

public class iCloudSaveDataEventArgs : EventArgs
{
    public string Key;
    public string Value;
    public SaveGameFormat Format;

    public iCloudSaveDataEventArgs(string key, string value, SaveGameFormat format)
    {
        Key = key;
        Value = value;
        Format = format;
    }
}
