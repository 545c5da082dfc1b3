/*
 * Holds data for key-value store change notifications: event arguments pairing a string with a
 * reason, and a serializable record of a reason plus its changed keys.
 */
using System;

internal class StringEventArgs : EventArgs
{
    public string Data;
    public iCloudData.ChangeReason ChangeReason;

    public StringEventArgs(string data, iCloudData.ChangeReason changeReason)
    {
        Data = data;
        ChangeReason = changeReason;
    }
}

namespace iCloudData
{
    [Serializable()]
    public class UserInfo
    {
        public enum NSUbiquitousKeyValueStoreChangeReason
        {
            NSUbiquitousKeyValueStoreServerChange,
            NSUbiquitousKeyValueStoreInitialSyncChange,
            NSUbiquitousKeyValueStoreQuotaViolationChange,
            NSUbiquitousKeyValueStoreAccountChange
        }

        public NSUbiquitousKeyValueStoreChangeReason NSUbiquitousKeyValueStoreChangeReasonKey;

        public string[] NSUbiquitousKeyValueStoreChangedKeysKey;
    }

    /// <summary>
    /// Members follow the nested enum's order, so values match by number, e.g. AccountChange is 3
    /// in both.
    /// </summary>
    public enum ChangeReason
    {
        ServerChange,
        InitialSyncChange,
        QuotaViolationChange,
        AccountChange
    }
}
