using UnityEngine;

/// <summary>
/// Which of the game's totalGallery items are unlocked. Item i is unlocked once the arcade has been
/// won with character i % 10 (the save's charWin), so each win unlocks every tenth item.
/// </summary>
public class GalleryData : MonoBehaviour
{
	public static GalleryData instance;

	public bool[] unlocked;

	void Awake()
	{
		instance = this;
	}

	public void checkUnlock()
	{
		bool[] charWin = SaveData.instance.data.charWin;
		unlocked = new bool[GameData.instance.data.totalGallery];
		for (int i = 0; i < unlocked.Length; i++)
			unlocked[i] = charWin[i % charWin.Length];
	}

	// After a language change. The items have no localised names, so only the unlocks are read
	// again.
	public void loadGalleryData()
	{
		checkUnlock();
	}
}
