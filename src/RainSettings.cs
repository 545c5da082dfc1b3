/*
 * Serializable rain settings: sound volume, quantity, angle, speed, vertical scale, thunder risk
 * and alpha.
 */
using System;

[Serializable]
public class RainSettings
{
    public float SoundVolume;
    public int Quantity;
    public float Angle;
    public float Speed;
    public float ScaleY;
    public float ThunderRiskPct;
    public float Alpha;
}
