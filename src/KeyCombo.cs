using UnityEngine;

/// <summary>
/// A sequence of menu directions ("right", "left", "up", "down") pressed on either keyboard
/// player's axes. Check runs every frame and is true on the frame the sequence completes.
/// </summary>
public class KeyCombo
{
	string[] keys;
	int index;
	string lastKey;

	public KeyCombo(string[] _keys)
	{
		keys = _keys;
	}

	public bool Check()
	{
		string key = ReadKey("key1") ?? ReadKey("key2");
		// Only the frame a direction is pressed counts.
		if (key == lastKey)
			return false;
		lastKey = key;
		if (key == null)
			return false;

		if (key == keys[index])
			index++;
		else
			index = key == keys[0] ? 1 : 0;

		if (index < keys.Length)
			return false;
		index = 0;
		return true;
	}

	string ReadKey(string player)
	{
		int hor = (int)Input.GetAxisRaw(player + "_hor");
		int ver = (int)Input.GetAxisRaw(player + "_ver");
		if (hor == 1)
			return "right";
		if (hor == -1)
			return "left";
		if (ver == 1)
			return "up";
		if (ver == -1)
			return "down";
		return null;
	}
}
