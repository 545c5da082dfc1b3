/*
 * Serializable group of snow values, editable inline in the Unity inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class SnowSettings
{
    public float Angle;
    public float Quantity;
    public float Speed;
    public float NoiseStrength;
    public Vector3 Position;
}
