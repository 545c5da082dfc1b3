/*
 * Destroys its object one second after the particle system's main duration, counted from Start.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class SelfDestroyParticleSystem : MonoBehaviour
{
    private void Start()
    {
        Destroy(gameObject, GetComponent<ParticleSystem>().main.duration + 1f);
    }
}
