using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The save: one JSON file in Application.persistentDataPath. Loading or resetting it also applies
/// what it holds: the language's texts, the volumes and the screen resolution.
/// </summary>
public class SaveData : MonoBehaviour
{
	public static SaveData instance;

	public SaveDataJson data;
	public bool dataLoaded;

	string fileName = "save_data.json";

	void Awake()
	{
		instance = this;
	}

	string FilePath()
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	// Leaves data null when there is no save yet; Opening then calls ResetData.
	public void Load()
	{
		if (!File.Exists(FilePath()))
			return;

		data = JsonUtility.FromJson<SaveDataJson>(File.ReadAllText(FilePath()));
		Apply();
	}

	public void Save()
	{
		File.WriteAllText(FilePath(), JsonUtility.ToJson(data, true));
	}

	public void ResetData()
	{
		data = new SaveDataJson();
		Apply();
	}

	// Cheat: every character counts as beaten. Not saved here; the next Save keeps it.
	public void UnlockAll()
	{
		for (int i = 0; i < data.charWin.Length; i++)
			data.charWin[i] = true;
	}

	// Console storage setup; nothing to do on this platform.
	public void InitSwitch()
	{
	}

	public void InitPS4()
	{
	}

	void Apply()
	{
		TextData.instance.LoadTextData();
		SoundManager.instance.SetVolumeSfx(data.volSfx);
		SoundManager.instance.SetVolumeBgm(data.volBgm);
		ResolutionManager.instance.Apply();
		print("settings applied: sound " + data.volSfx + ", music " + data.volBgm + ", screen " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " fullscreen" : " windowed"));
	}
}

[Serializable]
public class SaveDataJson
{
	public string language = "en";
	public bool firstBoot;
	// Arcade won with character 0..9.
	public bool[] charWin = new bool[10];
	public bool rumbleOn = true;
	public float volSfx = 1;
	public float volBgm = 1;
	public int currentResolutionIndex;
	public bool isFullScreen = true;
}
