using UnityEngine;

/// <summary>
/// Holds the prefabs shared by the gameplay code.
/// </summary>
public class AssetManager : MonoBehaviour {
	public static AssetManager instance;

	// The one character prefab; Character.Init configures it by id.
	public GameObject charPre;

	void Awake() {
		if(instance == null) {
			instance = this;
		} else if(instance != this) {
			Destroy(gameObject);
		}
	}
}
