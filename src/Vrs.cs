/*
 * Base carrying a version number v, fixed by the constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class Vrs
{
    [SerializeField]
    public readonly int v;

    public Vrs(int val)
    {
        v = val;
    }
}
