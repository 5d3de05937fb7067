using UnityEngine;

/// <summary>
/// The backdrop behind every scene; it outlives scene loads, so its id (the planet, which is also the
/// mode id) carries from one scene to the next.
/// </summary>
public class Background : MonoBehaviour
{
	public static Background instance;

	// 7: planets 0..4 (Earth, Mars, Venus, Jupiter, Saturn), 5 Neptune, 6 the random-planet backdrop.
	public Sprite[] sprites;

	public int id;
	public bool gamePaused;

	SpriteRenderer sr;

	void Awake()
	{
		instance = this;
		sr = GetComponent<SpriteRenderer>();
	}

	public void SetId(int _id)
	{
		id = _id;
		sr.sprite = sprites[id];
	}
}
