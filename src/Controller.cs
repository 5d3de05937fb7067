/*
 * Turns one player's device into logical actions ("hor", "ver", "smash", "dash", "ultra", "pause"
 * and the dash-side buttons) by reading Unity named axes and buttons, raw joystick key names, or
 * Switch Npad states. The path depends on Constant.SWITCHMODE, Constant.PSMODE, isDS4 and
 * npadStyle. The field id indexes names for the Unity lookups, and id - 1 picks the raw joystick
 * number. The static Any* helpers scan GameData.instance.controllers in order and record the first
 * that fired in lastActiveCon. Vibration needs InitVibration to fill device handles;
 * StartVibration then sets isvibrating, Update streams file samples each frame, and an iTween
 * timer ends it through StopVibration.
 */
using UnityEngine;
using System.Collections.Generic;
using nn.hid;//switch patch

public class Controller : MonoBehaviour
{
	public const string HORIZONTAL = "hor";		// HOR
	public const string VERTICAL = "ver";   	// VER
	public const string SMASH = "smash";		// SMASH
	public const string DASH = "dash";			// DASH
	public const string DASHLR = "dashlr";		// DASHLR
	public const string DASHL = "dashl";    	// DASHL
	public const string DASHR = "dashr";    	// DASHR
	public const string ULTRA = "ultra";		// ULTRA
	public const string PAUSE = "pause";		// PAUSE
	/// <summary>
	/// Static, so they can be reassigned at runtime; by default they alias the dash and ultra
	/// actions.
	/// </summary>
	public static string CONFIRM = DASH;
	public static string BACK = ULTRA;

	/// <summary>
	/// Ids 0-1 (keyboards) and 2-5 (joysticks) index names. BOT and ARCADE fall outside it, so
	/// lookups that build names from id need an id from 0 to 5.
	/// </summary>
	public const int BOT = -1;
	public const int KEY1 = 0;
	public const int KEY2 = 1;
	public const int JOY1 = 2;
	public const int JOY2 = 3;
	public const int JOY3 = 4;
	public const int JOY4 = 5;
	public const int ARCADE = 9;

	/// <summary>
	/// IsAxisDown compares GetAxisRaw against these values, so UP and RIGHT both mean +1.
	/// </summary>
	public const int UP = 1;
	public const int DOWN = -1;
	public const int LEFT = -1;
	public const int RIGHT = 1;

	/// <summary>
	/// Prefix for Unity Input Manager names. For example, id 2 asking for DASH looks up
	/// "joy1_dash".
	/// </summary>
	private static string[] names = { "key1", "key2", "joy1", "joy2", "joy3", "joy4" };
	public static bool enableDashLR = true;

	/// <summary>
	/// ChangeBGMLanguage replaces both entries with localized text.
	/// </summary>
	public string[] BgmType = {"ORIGINAL", "CHIPTUNE"}; /* multilanguage support */

	public string selectedBGMType;

	public int id;
	public int teamId;
	public int playerNumber;
	public CharPointer pointer;
	public bool isSliding;
	public bool isDS4;
	public bool isKeyboad;
	public bool isDirectInput;
	public int charId;

	/* BOT */
	public Bot bot;
	public List<Controller> ownedBots;
	public int botLevel = 1;
	public int curBotIdx = -1;
	/* ------------ */

	/* Extensions */
	public int slotNumber;

	/* Switch */
	public NpadId npadId;
	public NpadStyle npadStyle;
	/// <summary>
	/// These DS4 axis suffixes are appended without an underscore, giving names such as
	/// "joy1_hords4".
	/// </summary>
	private string hords4 = "_hords4";
	private string verds4 = "_verds4";
	/// <summary>
	/// One slot per use: 0 smash, 1 dash, 2 ultra, 3 pause, 4 smash-release tracking, 5 DASHL and
	/// the L+R scans, 6 DASHR. Each action therefore reads into its own state object.
	/// </summary>
	private NpadState[] npadState = new NpadState[] { new NpadState(), new NpadState(), new NpadState(), new NpadState(), new NpadState(), new NpadState(), new NpadState() };
	private NpadState npadStateAxis = new NpadState();
	/// <summary>
	/// Held state of the smash button as seen at the last GetJoyConButtonUp call. Release detection
	/// compares against it.
	/// </summary>
	private bool isSmashDown = false;
	/* ------------ */

	public static Controller lastActiveCon;

	private const int vibrationDeviceCountMax = 2;
	private int vibrationDeviceCount;
	/// <summary>
	/// At most two handles per controller. InitVibration records how many were filled in
	/// vibrationDeviceCount.
	/// </summary>
	private VibrationDeviceHandle[] vibrationDeviceHandles = new VibrationDeviceHandle[vibrationDeviceCountMax];
	private VibrationDeviceInfo[] vibrationDeviceInfos = new VibrationDeviceInfo[vibrationDeviceCountMax];
	private VibrationValue vibrationValue = VibrationValue.Make();
	private byte[] file;
	private VibrationFileInfo fileInfo = new VibrationFileInfo();
	private VibrationFileParserContext fileContext = new VibrationFileParserContext();
	private bool isvibrating = false;
	/// <summary>
	/// Read position in the parsed vibration file. Update advances it and wraps it at
	/// fileInfo.sampleLength.
	/// </summary>
	private int sample = 0;
	private int playerId;
	[HideInInspector]
	public int stickID;

	/// <summary>
	/// Set by the PS face-button remap and read back within the same call.
	/// </summary>
	private int psButtonNumber;

	private float dualshockVibrateTimer = 0;

	/* multilanguage support for BGM selection */
	public void ChangeBGMLanguage ()
	{
		// Assumes selectBGM holds at least two entries.
		this.BgmType [0] = TextData.instance.data.selectBGM [0];
		this.BgmType [1] = TextData.instance.data.selectBGM [1];
	}

	/// <summary>
	/// For example, Init(2) gives id 2 and stickID 1. Id 2 is "joy1" in names and "joystick 1" in
	/// raw key names.
	/// </summary>
	public void Init (int _id)
	{
		id = _id;
		teamId = 0;
		playerId = _id;
		stickID = playerId - 1;
	}

	public bool GetButtonDown (string buttonName)
	{
		// Pause is resolved before any mode check, so every platform goes through GetPauseDown.
		if (buttonName == PAUSE)
		{
			return GetPauseDown();
		}
		if(Constant.SWITCHMODE)
		{
			// Single Joy-Cons use their own button map. Other Switch styles use Unity named
			// buttons, plus raw buttons 4 and 5 for DASHL and DASHR.
			if(npadStyle == NpadStyle.JoyLeft || npadStyle == NpadStyle.JoyRight)
				return GetJoyConButtonDown(buttonName);
			
			if(buttonName == DASHL || buttonName == DASHR)
				return GetJoystickButtonDown(buttonNameToNumber(buttonName));

			return Input.GetButtonDown(names[id] + "_" + buttonName);
		}
		else if (Constant.PSMODE)
		{
			// The face actions are rotated: smash reads the dash button, dash reads ultra, and
			// ultra reads smash. Each also gets a raw button number: SMASH 2, DASH 0, ULTRA 1.
			switch (buttonName) {
			case SMASH:
				buttonName = DASH;
				psButtonNumber = 2;
				break;
			case DASH:
				buttonName = ULTRA;
				psButtonNumber = 0;
				break;
			case ULTRA:
				buttonName = SMASH;
				psButtonNumber = 1;
				break;
			}

			if(buttonName == DASHL || buttonName == DASHR)
				return GetJoystickButtonDown (buttonNameToNumber (buttonName));

			// True when either shoulder button (raw 4 or 5) went down this frame.
			if(buttonName == DASHLR)
			{
				if(GetJoystickButtonDown (buttonNameToNumber(DASHL)))
					return GetJoystickButtonDown (buttonNameToNumber(DASHL));
				if(GetJoystickButtonDown (buttonNameToNumber(DASHR)))
					return GetJoystickButtonDown (buttonNameToNumber(DASHR));
				return false;
			}

			// Only the three face buttons reach this line, each with its own psButtonNumber.
			return GetJoystickButtonDown(psButtonNumber);
		}
		else
		{
			// Same face rotation for DS4, but through Unity named buttons. A DS4 DASHLR with
			// neither shoulder pressed falls through to the generic checks below.
			if (isDS4)
			{
				switch (buttonName) {
				case SMASH:
					buttonName = DASH;
					break;
				case DASH:
					buttonName = ULTRA;
					break;
				case ULTRA:
					buttonName = SMASH;
					break;
				}

				if(buttonName == DASHL || buttonName == DASHR)
					return GetJoystickButtonDown (buttonNameToNumber (buttonName));

				if(buttonName == DASHLR)
				{
					if(GetJoystickButtonDown (buttonNameToNumber(DASHL)))
						return GetJoystickButtonDown (buttonNameToNumber(DASHL));
					if(GetJoystickButtonDown (buttonNameToNumber(DASHR)))
						return GetJoystickButtonDown (buttonNameToNumber(DASHR));
				}
			}

			if(buttonName == DASHL || buttonName == DASHR)
				return GetJoystickButtonDown (buttonNameToNumber (buttonName));

			// Reached by non-DS4 devices and by DS4 when neither shoulder fired. Both cases return
			// false.
			if(buttonName == DASHLR)
				return false;
			
			return Input.GetButtonDown (names[id] + "_" + buttonName);
		}
	}

	public bool GetButtonUp (string buttonName)
	{
		// The branch order differs from GetButtonDown: PSMODE is tested first, then isDS4, then
		// Switch. Under PS, any name other than the three face actions uses a Unity named button.
		if (Constant.PSMODE)
		{
			switch (buttonName) {
			case SMASH:
				buttonName = DASH;
				psButtonNumber = 2;
				break;
			case DASH:
				buttonName = ULTRA;
				psButtonNumber = 0;
				break;
			case ULTRA:
				buttonName = SMASH;
				psButtonNumber = 1;
				break;
			default:
				return Input.GetButtonUp (names[id] + "_" + buttonName);
			}
			return GetJoystickButtonUp(psButtonNumber);
		}
		else if (isDS4)
		{
			switch (buttonName) {
			case SMASH:
				buttonName = DASH;
				break;
			case DASH:
				buttonName = ULTRA;
				break;
			case ULTRA:
				buttonName = SMASH;
				break;
			}
			return Input.GetButtonUp(names[id] + "_" + buttonName);
		}
		else if(Constant.SWITCHMODE)
		{
			// Only SMASH has a release check for single Joy-Cons. Any other name returns false.
			if(npadStyle == NpadStyle.JoyLeft || npadStyle == NpadStyle.JoyRight)
				return GetJoyConButtonUp (buttonName);
		}
		
		return Input.GetButtonUp (names[id] + "_" + buttonName);
	}

	/// <summary>
	/// Level-triggered: true on every frame the axis is held at dir, not just the first.
	/// </summary>
	public bool IsAxisDown (string axisName, int dir)
	{
		return GetAxisRaw (axisName) == dir;
	}

	/// <summary>
	/// The int cast truncates toward zero, so only full deflection counts. For example, 0.9 becomes
	/// 0 and -1.0 becomes -1.
	/// </summary>
	public int GetAxisRaw (string axisName)
	{
		if(Constant.SWITCHMODE)
		{
			if(npadStyle == NpadStyle.JoyLeft || npadStyle == NpadStyle.JoyRight)
				return GetJoyConAxis (axisName);
		}
		
		if (isDS4)
		{
			// DS4 only exposes horizontal and vertical through its own axes. Any other axis name
			// gives 0.
			if (axisName == HORIZONTAL)
				return (int)Input.GetAxisRaw (names [id] + hords4);
			else if (axisName == VERTICAL)
				return (int)Input.GetAxisRaw (names [id] + verds4);
			else
				return 0;
		}
		else
			return (int)Input.GetAxisRaw (names [id] + "_" + axisName);
	}

	public bool GetJoystickButtonDown (int buttonNumber)
	{
		// The DS4 remap from button 7 to 9 runs before the id check. GetPauseDown relies on it
		// when it asks for button 7.
		if (isDS4)
		{
			if (buttonNumber == 7)
				buttonNumber = 9;
		}

		// Keyboard ids 0 and 1 have no joystick buttons. For the rest, id 2 reads "joystick 1
		// button N".
		if (id < 2)
			return false;

		return Input.GetKeyDown ("joystick " + (id - 1) + " button " + buttonNumber);
	}

	public bool GetJoystickButtonUp (int buttonNumber)
	{
		print ("GET KEY UP " + buttonNumber);
		return Input.GetKeyUp ("joystick " + (id - 1) + " button " + buttonNumber);
	}

	public bool GetPauseDown ()
	{
		// Every Switch style goes through GetJoyConButtonDown. Full controllers take its last
		// branch, which accepts Plus or Minus.
		if (Constant.SWITCHMODE)
		{
			return GetJoyConButtonDown (PAUSE);
		}

		if (id == 0 || id == 1)
			return Input.GetKeyDown (KeyCode.Escape);
		else
			return GetJoystickButtonDown (7);
	}

	//external
	public static bool AnyControlButtonDown (string buttonName)
	{
		bool isInput = false;
		for (int p = 0; p < GameData.instance.controllers.Count; p++)
		{
			if ((buttonName != Controller.DASHL && buttonName != Controller.DASHR && buttonName != Controller.DASHLR && GameData.instance.controllers [p].GetButtonDown (buttonName)) || ((buttonName == Controller.DASHL || buttonName == Controller.DASHR) && (GameData.instance.controllers [p].id > 1 && GameData.instance.controllers [p].GetButtonDown (buttonName))))
			{
				lastActiveCon = GameData.instance.controllers [p];
				isInput = true;
				break;
			}
		}
		return isInput;
	}

	/// <summary>
	/// Level-triggered like IsAxisDown. The first matching controller becomes lastActiveCon.
	/// </summary>
	public static bool AnyControlAxisDown (string axisName, int dir)
	{
		bool isInput = false;
		for (int p = 0; p < GameData.instance.controllers.Count; p++)
		{
			if (GameData.instance.controllers [p].IsAxisDown (axisName, dir))
			{
				lastActiveCon = GameData.instance.controllers [p];
				isInput = true;
				break;
			}
		}
		return isInput;
	}
	
	/// <summary>
	/// Polls the Npad directly for each controller. It succeeds when both buttons of a pair are
	/// held: L and R, or SL and SR on either Joy-Con. These are held states, not presses, and
	/// lastActiveCon is left unchanged.
	/// </summary>
	public static bool AnyControlLRDown ()
	{
		bool isInput = false;
		for (int p = 0; p < GameData.instance.controllers.Count; p++)
		{
			Controller con = GameData.instance.controllers[p];
			nn.hid.Npad.GetState(ref con.npadState[5], con.npadId, con.npadStyle);
			nn.hid.Npad.GetState(ref con.npadState[6], con.npadId, con.npadStyle);

			if(con.npadState[5].GetButton(NpadButton.L) && con.npadState[5].GetButton(NpadButton.R))
			{
				isInput = true;
				break;
			}

			if(con.npadState[5].GetButton(NpadButton.LeftSL) && con.npadState[5].GetButton(NpadButton.LeftSR))
			{
				isInput = true;
				break;
			}
			
			if(con.npadState[5].GetButton(NpadButton.RightSL) && con.npadState[5].GetButton(NpadButton.RightSR))
			{
				isInput = true;
				break;
			}
		}
		return isInput;
	}

	/// <summary>
	/// Encodes who pressed what. The base is 10 + index for handheld, full-key or dual styles and
	/// 20 + index otherwise, then 100 is added for L+R, 200 for left SL+SR or 300 for right SL+SR.
	/// For example, index 1 as a single Joy-Con holding right SL+SR gives 21 + 300 = 321. A
	/// controller without a pair sets 9 and the scan continues, so no match returns 9 and an empty
	/// list returns 0.
	/// </summary>
	public static int GetControlLRDown ()
	{
		int pressCode = 0;
		for (int p = 0; p < GameData.instance.controllers.Count; p++)
		{
			Controller con = GameData.instance.controllers[p];
			nn.hid.Npad.GetState(ref con.npadState[5], con.npadId, con.npadStyle);
			nn.hid.Npad.GetState(ref con.npadState[6], con.npadId, con.npadStyle);

			if(con.npadStyle == NpadStyle.Handheld || con.npadStyle == NpadStyle.FullKey || con.npadStyle == NpadStyle.JoyDual)
				pressCode = 10 + p;
			else
				pressCode = 20 + p;
			
			if(con.npadState[5].GetButton(NpadButton.L) && con.npadState[5].GetButton(NpadButton.R))
			{
				pressCode += 100;
				break;
			}
			
			if(con.npadState[5].GetButton(NpadButton.LeftSL) && con.npadState[5].GetButton(NpadButton.LeftSR))
			{
				pressCode += 200;
				break;
			}
			
			if(con.npadState[5].GetButton(NpadButton.RightSL) && con.npadState[5].GetButton(NpadButton.RightSR))
			{
				pressCode += 300;
				break;
			}
			
			pressCode = 9;
		}
		return pressCode;
	}

	/// <summary>
	/// Face and pause actions are edge-triggered (GetButtonDown). DASHL and DASHR use GetButton, so
	/// they report true on every held frame.
	/// </summary>
	public bool GetJoyConButtonDown (string buttonName)
	{
		bool isInput = false;

		if (npadStyle == NpadStyle.JoyLeft)
		{
			switch(buttonName)
			{
			case SMASH:
				nn.hid.Npad.GetState(ref npadState[0], npadId, npadStyle);
				isInput = npadState[0].GetButtonDown(NpadButton.Up);
				break;
			case DASH:
				nn.hid.Npad.GetState(ref npadState[1], npadId, npadStyle);
				// enableDashLR is static, so it switches the SL/SR dash aliases on or off for
				// every controller at once.
				if(enableDashLR)
				{
					isInput = npadState[1].GetButtonDown(NpadButton.Left) | npadState[1].GetButtonDown(NpadButton.LeftSL) | npadState[1].GetButtonDown(NpadButton.LeftSR);
				}
				else
				{
					isInput = npadState[1].GetButtonDown(NpadButton.Left);
				}
				break;
			case ULTRA:
				nn.hid.Npad.GetState(ref npadState[2], npadId, npadStyle);
				isInput = npadState[2].GetButtonDown(NpadButton.Down);
				break;
			case PAUSE:
				nn.hid.Npad.GetState(ref npadState[3], npadId, npadStyle);
				isInput = npadState[3].GetButtonDown(NpadButton.Minus);
				break;
			case DASHL:
				nn.hid.Npad.GetState(ref npadState[5], npadId, npadStyle);
				isInput = npadState[5].GetButton(NpadButton.LeftSL);
				break;
			case DASHR:
				nn.hid.Npad.GetState(ref npadState[6], npadId, npadStyle);
				isInput = npadState[6].GetButton(NpadButton.LeftSR);
				break;
			default:
				break;
			}
		}
		else if (npadStyle == NpadStyle.JoyRight)
		{
			switch(buttonName)
			{
			case SMASH:
				nn.hid.Npad.GetState(ref npadState[0], npadId, npadStyle);
				isInput = npadState[0].GetButtonDown(NpadButton.B);
				break;
			case DASH:
				nn.hid.Npad.GetState(ref npadState[1], npadId, npadStyle);
				if(enableDashLR)
				{
					isInput = npadState[1].GetButtonDown(NpadButton.A) | npadState[1].GetButtonDown(NpadButton.RightSL) | npadState[1].GetButtonDown(NpadButton.RightSR);
				}
				else
				{
					isInput = npadState[1].GetButtonDown(NpadButton.A);
				}
				break;
			case ULTRA:
				nn.hid.Npad.GetState(ref npadState[2], npadId, npadStyle);
				isInput = npadState[2].GetButtonDown(NpadButton.X);
				break;
			case PAUSE:
				nn.hid.Npad.GetState(ref npadState[3], npadId, npadStyle);
				isInput = npadState[3].GetButtonDown(NpadButton.Plus);
				break;
			case DASHL:
				nn.hid.Npad.GetState(ref npadState[5], npadId, npadStyle);
				isInput = npadState[5].GetButton(NpadButton.RightSL);
				break;
			case DASHR:
				nn.hid.Npad.GetState(ref npadState[6], npadId, npadStyle);
				isInput = npadState[6].GetButton(NpadButton.RightSR);
				break;
			default:
				break;
			}
		}
		else
		{
			// Non-Joy-Con styles map only dash, pause and the shoulders here. SMASH and ULTRA
			// return false.
			switch(buttonName)
			{
			case DASH:
				nn.hid.Npad.GetState(ref npadState[1], npadId, npadStyle);
				isInput = npadState[1].GetButtonDown(NpadButton.B);
				break;
			case PAUSE:
				nn.hid.Npad.GetState(ref npadState[3], npadId, npadStyle);
				isInput = npadState[3].GetButtonDown(NpadButton.Plus) | npadState[3].GetButtonDown(NpadButton.Minus);
				break;
			case DASHL:
				nn.hid.Npad.GetState(ref npadState[5], npadId, npadStyle);
				isInput = npadState[5].GetButton(NpadButton.L);
				break;
			case DASHR:
				nn.hid.Npad.GetState(ref npadState[6], npadId, npadStyle);
				isInput = npadState[6].GetButton(NpadButton.R);
				break;
			default:
				break;
			}
		}
		
		return isInput;
	}

	/// <summary>
	/// The axes are rotated. For the left Joy-Con, stick down/up gives horizontal ±1 and stick
	/// right/left gives vertical. The right Joy-Con uses the mirrored directions. Other styles
	/// return 0.
	/// </summary>
	private int GetJoyConAxis (string axisName)
	{
		int output = 0;

		nn.hid.Npad.GetState (ref npadStateAxis, npadId, npadStyle);

		if (npadStyle == NpadStyle.JoyLeft)
		{
			if (axisName == HORIZONTAL)
			{
				if (npadStateAxis.GetButton (NpadButton.StickLDown))
					output = 1;
				else if (npadStateAxis.GetButton (NpadButton.StickLUp))
					output = -1;
			}
			else if (axisName == VERTICAL)
			{
				if (npadStateAxis.GetButton (NpadButton.StickLRight))
					output = 1;
				else if (npadStateAxis.GetButton (NpadButton.StickLLeft))
					output = -1;
			}
		}
		else if (npadStyle == NpadStyle.JoyRight)
		{
			if (axisName == HORIZONTAL)
			{
				if (npadStateAxis.GetButton (NpadButton.StickRUp))
					output = 1;
				else if (npadStateAxis.GetButton (NpadButton.StickRDown))
					output = -1;
			}
			else if (axisName == VERTICAL)
			{
				if (npadStateAxis.GetButton (NpadButton.StickRLeft))
					output = 1;
				else if (npadStateAxis.GetButton (NpadButton.StickRRight))
					output = -1;
			}
		}

		return output;
	}

	/// <summary>
	/// False outside Switch mode and for styles other than a single Joy-Con.
	/// </summary>
	public bool SwitchPauseDown()
	{
		if(Constant.SWITCHMODE)
		{
			if(npadStyle == NpadStyle.JoyLeft || npadStyle == NpadStyle.JoyRight)
				return GetJoyConButtonDown(Controller.PAUSE);
		}
		return false;
	}

	/// <summary>
	/// Release is detected by hand: true when the button is not held now but was held at the
	/// previous call. Because isSmashDown updates on each call, calls need to happen every frame to
	/// catch each release.
	/// </summary>
	private bool GetJoyConButtonUp (string buttonName)
	{
		bool isInput = false;

		if (npadStyle == NpadStyle.JoyLeft)
		{
			switch(buttonName)
			{
			case SMASH:
				nn.hid.Npad.GetState(ref npadState[4], npadId, npadStyle);
				isInput = !npadState[4].GetButton(NpadButton.Up) && isSmashDown;
				isSmashDown = npadState[4].GetButton(NpadButton.Up);
				break;
			default:
				break;
			}
		}
		else if (npadStyle == NpadStyle.JoyRight)
		{
			switch(buttonName)
			{
			case SMASH:
				nn.hid.Npad.GetState(ref npadState[4], npadId, npadStyle);
				isInput = !npadState[4].GetButton(NpadButton.B) && isSmashDown;
				isSmashDown = npadState[4].GetButton(NpadButton.B);
				break;
			default:
				break;
			}
		}
		
		return isInput;
	}

	/// <summary>
	/// Runs only in Switch or PS mode. While vibrating, sample moves by 3, plus 1 more when it is a
	/// multiple of 10. Traced from 0: 0→4→7→10→14. It wraps to 0 at sampleLength and resets when
	/// vibration stops.
	/// </summary>
	private void Update ()
	{
		if(!Constant.SWITCHMODE && !Constant.PSMODE)
		{
			return;
		}
		if (isvibrating)
		{
			VibrationFile.RetrieveValue(ref vibrationValue, sample, ref fileContext);
			if (sample % 10 == 0) {
				sample++;
			}
			sample+=3;

			if (sample >= fileInfo.sampleLength) {
				sample = 0;
			}
			// Sends nothing while vibrationDeviceCount is 0, that is, until InitVibration has
			// found devices.
			for (int i = 0; i < vibrationDeviceCount; ++i)
			{
				Vibration.SendValue(vibrationDeviceHandles[i], vibrationValue);
			}
		}
		else
		{
			sample = 0;
		}
	}

	public void InitVibration ()
	{
		// Handles depend on the current npadId and npadStyle.
		vibrationDeviceCount = Vibration.GetDeviceHandles(vibrationDeviceHandles, vibrationDeviceCountMax, npadId, npadStyle);
		for (int i = 0; i < vibrationDeviceCount; ++i)
		{
			Vibration.InitializeDevice(vibrationDeviceHandles[i]);
			Vibration.GetDeviceInfo(ref vibrationDeviceInfos[i], vibrationDeviceHandles[i]);			
		}
	}

	public void StartVibration (string filename, float dur)
	{
		if(!Constant.SWITCHMODE && !Constant.PSMODE)
		{
			return;
		}
		// The saved rumble setting overrides every caller.
		if (!SaveData.instance.data.rumbleOn)
			return;

		// ARCADE forwards to lastActiveCon on Switch, which needs an earlier Any* match to have
		// set it. Under PS it returns.
		if (id == Controller.ARCADE)
		{
			if(Constant.SWITCHMODE)
				lastActiveCon.StartVibration(filename, dur);
			return;
		}

		if(Constant.SWITCHMODE)
		{
			isvibrating = true;
			// Loads the TextAsset at "GameData/Vibration/<filename>.bnvib" and parses it into
			// fileInfo and fileContext, which Update then reads.
			file = Resources.Load<TextAsset>("GameData/Vibration/" + filename + ".bnvib").bytes;
			VibrationFile.Parse(ref fileInfo, ref fileContext, file, file.Length);
			sample = 0;

			// The zero-distance MoveBy acts only as a timer whose oncomplete calls StopVibration
			// after dur. Stopping any earlier tween first means a new call restarts the timer
			// instead of being cut short by the old one. ignoretimescale keeps the timer running
			// when Time.timeScale is 0.
			iTween.Stop(gameObject, "MoveBy");
			iTween.MoveBy (gameObject, iTween.Hash ("x", 0, "time", dur, "oncomplete", "StopVibration", "ignoretimescale", true));
			return;
		}
	}

	public void StartVibration (int idStick)
	{
		if (!SaveData.instance.data.rumbleOn)
			return;

		// Only arms dualshockVibrateTimer, and only when rumble is on.
		dualshockVibrateTimer = 0.25f;
	}

	public static void StartVibrationAll (string filename, float dur)
	{
		for (int p = 0; p < GameData.instance.controllers.Count; p++) {
			GameData.instance.controllers [p].StartVibration (filename, dur);
		}
	}


	/// <summary>
	/// Called by name from the iTween oncomplete. Because Update stops sending once isvibrating is
	/// false, a cleared value is sent explicitly so the devices go still.
	/// </summary>
	private void StopVibration ()
	{
		isvibrating = false;
		
		if(Constant.SWITCHMODE)
		{
			vibrationValue.Clear ();
			for (int i = 0; i < vibrationDeviceCount; ++i)
			{
				Vibration.SendValue(vibrationDeviceHandles[i], vibrationValue);
			}
		}
		else if(Constant.PSMODE)
		{

		}
	}

	public static void StopVibrationAll ()
	{
		for (int p = 0; p < GameData.instance.controllers.Count; p++) {
			// Stops each timer tween first, so a pending oncomplete cannot fire later.
			iTween.Stop(GameData.instance.controllers[p].gameObject, "MoveBy");
			GameData.instance.controllers [p].StopVibration ();
		}
	}

	/// <summary>
	/// Raw joystick numbers: DASHL 4, DASHR 5, and any other name 0.
	/// </summary>
	private int buttonNameToNumber (string buttonName)
	{
		int buttonNumber = 0;
		
		switch (buttonName) {
		
		case DASHL:
			buttonNumber = 4;
			break;
		case DASHR:
			buttonNumber = 5;
			break;
		}
		
		return buttonNumber;
	}
}
