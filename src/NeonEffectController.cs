/*
 * Makes the first child flicker like a neon sign. It stays lit for a random time between the min
 * and max durations, then blinks off and on several times with short random gaps and an optional
 * buzz. After that it stays lit again, and this repeats while the object is enabled.
 */
using System.Collections;
using UnityEngine;

public class NeonEffectController : MonoBehaviour
{
	[SerializeField] private bool _playSound = true;
	[SerializeField] private float _durationMin = 6;
	[SerializeField] private float _durationMax = 14;

	void OnEnable()
	{
		StartCoroutine(DoNeonEffect());
	}

	private IEnumerator DoNeonEffect()
	{
		var go = transform.GetChild(0).gameObject;

		yield return new WaitForSeconds(UnityEngine.Random.Range(_durationMin, _durationMax));
		go.SetActive(false);
		while (true)
		{
			// The integer Random.Range excludes 8 and is re-rolled on every loop check, so the
			// number of blinks varies from cycle to cycle.
			for (var i = 0; i < UnityEngine.Random.Range(2, 8); i++)
			{
				go.SetActive(true);
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.02f, 0.1f));
				go.SetActive(false);
				if (_playSound)
				{
					PersistenceManager.SoundManager.PlayElectricalBzzSound();
				}
				yield return new WaitForSeconds(UnityEngine.Random.Range(0.02f, 0.1f));
			}

			go.SetActive(true);
			yield return new WaitForSeconds(UnityEngine.Random.Range(_durationMin, _durationMax));
		}
	}
}
