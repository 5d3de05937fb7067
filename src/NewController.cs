/*
 * Turns action ids into Unity input queries for one device. Keyboard devices read Input Manager
 * buttons named "key<conNum>_<action>". The two joystick types read "joystick N button M" keys
 * through their own button table. Bot devices, and any type without a branch, always report false.
 */
using UnityEngine;

public class NewController
{
	public const int HORIZONTAL = 0,
					 VERTICAL = 1,
					 SMASH = 2,
					 DASH = 3,
					 ULTRA = 4;
	public const int BOT = 0,
					 KEY = 1,
					 JOY_XBOX = 2,
					 JOY_OTHER = 3;
	public const int UP = 1,
					 DOWN = -1,
					 LEFT = -1,
					 RIGHT = 1;

	string[] buttonNames = { "hor", "ver", "smash", "dash", "ultra" };
	/// <summary>
	/// Entries of -1 belong to the two axis actions, which are not buttons; for the pressable
	/// actions, each table gives the button number for that joystick layout.
	/// </summary>
	int[] xboxButtons = { -1, -1, 2, 0, 1 };
	int[] otherButtons = { -1, -1, 0, 1, 2 };

	public int type;
	public int teamId;
	public int conNum;

	public NewController(int _type, int _conNum)
	{
		type = _type;
		conNum = _conNum;
		teamId = 0;
	}

	public bool GetActionDown(int actionId)
	{
		bool result = false;
		if (type == KEY)
		{
			// For example, conNum 1 with DASH reads the button "key1_dash".
			result = Input.GetButtonDown("key" + conNum + "_" + buttonNames[actionId]);
		}
		else
		{
			if (type == JOY_XBOX)
			{
				result = Input.GetKeyDown("joystick " + conNum + " button " + xboxButtons[actionId]);
			}
			else if (type == JOY_OTHER)
			{
				result = Input.GetKeyDown("joystick " + conNum + " button " + otherButtons[actionId]);
			}
		}
		return result;
	}

	public bool GetActionUp(int actionId)
	{
		bool result = false;
		if (type == KEY)
		{
			result = Input.GetButtonUp("key" + conNum + "_" + buttonNames[actionId]);
		}
		else
		{
			if (type == JOY_XBOX)
			{
				result = Input.GetKeyUp("joystick " + conNum + " button " + xboxButtons[actionId]);
			}
			else if (type == JOY_OTHER)
			{
				result = Input.GetKeyUp("joystick " + conNum + " button " + otherButtons[actionId]);
			}
		}
		return result;
	}

	public bool IsAxisDown(int axisId, int dir)
	{
		bool result = false;
		
		if (type == KEY)
		{
			// The raw axis is cast to int, which truncates toward zero, so only full -1 or 1
			// values can match dir; a reading of 0.5 becomes 0. Non-keyboard devices always return
			// false.
			result = ((int)Input.GetAxisRaw("key" + conNum + "_" + buttonNames[axisId]) == dir);
		}

		return result;
	}
}
