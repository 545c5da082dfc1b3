/*
 * Reads and writes the emission settings of a particle system through its emission module.
 */
using UnityEngine;

public static class ParticleSystemExtensionMethods
{
    public static float GetEmissionRateOverTime(this ParticleSystem particleSystem)
    {
        // Only constantMax is read, so for a rate set between two constants this gives the upper
        // bound.
        return particleSystem.emission.rateOverTime.constantMax;
    }

    public static void SetEmissionRateOverTime(this ParticleSystem particleSystem, float emissionRate)
    {
        // Cache module
        var particleSystemEmissionModule = particleSystem.emission;

        // Modify
        ParticleSystem.MinMaxCurve minMaxCurve = particleSystemEmissionModule.rateOverTime;
        // The curve is a struct copy, so the new rate takes effect only once it is assigned back
        // below.
        minMaxCurve.constantMax = emissionRate;

        // Save cached module
        particleSystemEmissionModule.rateOverTime = minMaxCurve;
    }

    public static void SetEmissionEnablement(this ParticleSystem particleSystem, bool isEnabled)
    {
        var psEM = particleSystem.emission;
        // The module refers to the live system, so setting enabled on this local copy applies it
        // directly.
        psEM.enabled = isEnabled;
    }
}
