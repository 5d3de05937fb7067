using UnityEngine;

public class ResolutionManager : MonoBehaviour
{
	public static ResolutionManager instance;

	// The sizes Options cycles through; the save's currentResolutionIndex points into it.
	public Resolution[] resolution = new Resolution[]
	{
		new Resolution { width = 1920, height = 1080 },
		new Resolution { width = 1600, height = 900 },
		new Resolution { width = 1366, height = 768 },
		new Resolution { width = 1280, height = 720 },
	};

	void Awake()
	{
		instance = this;
	}

	// Sets the screen to the saved resolution and fullscreen.
	public void Apply()
	{
		Resolution res = resolution[SaveData.instance.data.currentResolutionIndex];
		Screen.SetResolution(res.width, res.height, SaveData.instance.data.isFullScreen);
	}
}
