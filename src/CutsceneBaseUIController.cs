/*
 * Mutes every AudioSource on the listed objects once, at scene start, when the sound setting is
 * off; turning sound on later does not unmute them.
 */
using UnityEngine;

public class CutsceneBaseUIController : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _audioGOs;

	private void Start()
	{
		if (!PersistenceManager.SoundManager.IsSoundOn)
		{
			for (int i = 0; i < this._audioGOs.Length; i++)
			{
				AudioSource[] components = this._audioGOs[i].GetComponents<AudioSource>();
				if (components == null)
				{
					continue;
				}
				for (int j = 0; j < components.Length; j++)
				{
					components[j].mute = true;
				}
			}
		}
	}
}
