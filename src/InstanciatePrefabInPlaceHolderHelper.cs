using UnityEngine;

/// <summary>
/// Instanciate the prefab at a position whose transform is set in inspector AND set the instanciated prefab as child of the transform aswel
/// </summary>
public class InstanciatePrefabInPlaceHolderHelper : MonoBehaviour 
{	
    [SerializeField]
        private GameObject _prefabToInstanciate;

    [SerializeField]
        private Transform _placeHolderTransform;


	void Awake () 
	{
		Instantiate(_prefabToInstanciate, _placeHolderTransform.position, Quaternion.identity, _placeHolderTransform);	
	}	
}
