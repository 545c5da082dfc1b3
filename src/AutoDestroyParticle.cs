using UnityEngine;

public class AutoDestroyParticle : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
        Destroy(gameObject, GetComponent<ParticleSystem>().main.duration);
    }
}
