using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gallery: one of the game's totalGallery items at a time, its picture when GalleryData has it
/// unlocked or the locked picture; left/right browse (wrapping), back returns to the main menu.
/// </summary>
public class Gallery : MonoBehaviour
{
	public SpriteRenderer picture;
	public Sprite[] itemSprites;	// totalGallery
	public Sprite lockedSprite;
	public Text pageText;

	int current;
	bool isActive;
	bool isSliding;

	void Awake()
	{
		ScreenTransititon.instance.Open();
		SoundManager.instance.PlayBgm(SoundManager.instance.bgmMenu);
		pageText.font = TextData.instance.currentFont;
		// The save may have changed since the last check (cleared in Options).
		GalleryData.instance.checkUnlock();
		ShowItem(0);
		Invoke("Activate", 0.5f);
	}

	void Activate()
	{
		isActive = true;
	}

	void Update()
	{
		if (!isActive)
			return;

		if (!isSliding && Controller.AnyControlAxisDown("hor", -1))
			Browse(-1);
		else if (!isSliding && Controller.AnyControlAxisDown("hor", 1))
			Browse(1);
		else if (Controller.AnyControlButtonDown(Controller.BACK) || Input.GetKeyDown(KeyCode.Escape))
			Back();
	}

	void Browse(int dir)
	{
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxHover);
		int total = GalleryData.instance.unlocked.Length;
		ShowItem((current + dir + total) % total);
		isSliding = true;
		Invoke("StopSliding", 0.2f);
	}

	void StopSliding()
	{
		isSliding = false;
	}

	void ShowItem(int item)
	{
		current = item;
		bool unlocked = GalleryData.instance.unlocked[item];
		picture.sprite = unlocked ? itemSprites[item] : lockedSprite;
		pageText.text = (item + 1) + " / " + GalleryData.instance.unlocked.Length + (unlocked ? "" : "  LOCKED");
	}

	void Back()
	{
		SoundManager.instance.PlaySfx(SoundManager.instance.sfxBack);
		isActive = false;
		ScreenTransititon.instance.Close("MainMenu", 0.2f);
	}
}
