using UnityEngine;

public class PersistentResources : MonoBehaviour {

	public GameObject[] persistentGameObjects;
	public Texture[] persistentTextures;

	#region MonoBehaviour Function

	void Awake () {
		// Keeps this object and the referenced objects and textures alive across scene loads.
		DontDestroyOnLoad ( gameObject );
	}

	#endregion

}
