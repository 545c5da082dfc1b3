/*
 * Bitwise check that every bit of flag is set in keys. A zero flag always matches.
 */
using System;
using UnityEngine;

public static class EnumExtensionMethods {
    public static bool HasFlag(this Enum keys, Enum flag) {
        ulong k = Convert.ToUInt64(keys);
        ulong f = Convert.ToUInt64(flag);
        return (k & f) == f;
    }
}
