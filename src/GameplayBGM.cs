using UnityEngine;

/// <summary>
/// Holds every character's gameplay music; LoadBGM picks the normal and fast track that Gameplay
/// then plays.
/// </summary>
public class GameplayBGM : MonoBehaviour {
	public static GameplayBGM instance;

	// 11 each, indexed by character id.
	public AudioClip[] normalClips;
	public AudioClip[] fastClips;
	public AudioClip[] chiptuneNormalClips;
	public AudioClip[] chiptuneFastClips;

	public AudioClip Normal;
	public AudioClip Fast;

	void Awake() {
		if(instance == null) {
			instance = this;
		} else if(instance != this) {
			Destroy(gameObject);
		}
	}

	public void LoadBGM(BGMType bgm) {
		if(bgm.type == BGMType.Type.CHIPTUNE) {
			Normal = chiptuneNormalClips[bgm.id];
			Fast = chiptuneFastClips[bgm.id];
		} else {
			Normal = normalClips[bgm.id];
			Fast = fastClips[bgm.id];
		}
	}
}
