// Stand-in for the Nintendo Switch SDK input and vibration API (namespace nn.hid), only the parts compiled without UNITY_SWITCH: no Switch pad is connected, so states have no buttons and vibration does nothing; written for this project, not the real library.
using System;

namespace nn.hid
{
	public enum NpadId { No1, No2, No3, No4, Handheld }

	[Flags]
	public enum NpadStyle { None = 0, FullKey = 1 << 0, Handheld = 1 << 1, JoyDual = 1 << 2, JoyLeft = 1 << 3, JoyRight = 1 << 4 }

	[Flags]
	public enum NpadButton : long
	{
		A = 1L << 0, B = 1L << 1, X = 1L << 2, L = 1L << 6, R = 1L << 7, Plus = 1L << 10, Minus = 1L << 11,
		Left = 1L << 12, Up = 1L << 13, Down = 1L << 15,
		StickLLeft = 1L << 16, StickLUp = 1L << 17, StickLRight = 1L << 18, StickLDown = 1L << 19,
		StickRLeft = 1L << 20, StickRUp = 1L << 21, StickRRight = 1L << 22, StickRDown = 1L << 23,
		LeftSL = 1L << 24, LeftSR = 1L << 25, RightSL = 1L << 26, RightSR = 1L << 27
	}

	public struct NpadState
	{
		internal NpadButton buttons, preButtons;

		public bool GetButton(NpadButton button) { return (buttons & button) != 0; }

		public bool GetButtonDown(NpadButton button) { return (buttons & ~preButtons & button) != 0; }
	}

	public static class Npad
	{
		// No pad is connected: the state keeps its previous buttons and has none pressed.
		public static void GetState(ref NpadState state, NpadId npadId, NpadStyle npadStyle)
		{
			state.preButtons = state.buttons;
			state.buttons = 0;
		}
	}

	public struct VibrationDeviceHandle { }

	public struct VibrationDeviceInfo { }

	public struct VibrationValue
	{
		public static VibrationValue Make() { return new VibrationValue(); }

		public void Clear() { }
	}

	public struct VibrationFileInfo
	{
		public int sampleLength;
	}

	public struct VibrationFileParserContext { }

	public static class Vibration
	{
		public static int GetDeviceHandles(VibrationDeviceHandle[] handles, int count, NpadId npadId, NpadStyle npadStyle) { return 0; }

		public static void InitializeDevice(VibrationDeviceHandle handle) { }

		public static void GetDeviceInfo(ref VibrationDeviceInfo info, VibrationDeviceHandle handle) { }

		public static void SendValue(VibrationDeviceHandle handle, VibrationValue value) { }
	}

	public static class VibrationFile
	{
		public static int Parse(ref VibrationFileInfo info, ref VibrationFileParserContext context, byte[] data, int size) { return 0; }

		public static int RetrieveValue(ref VibrationValue value, int position, ref VibrationFileParserContext context) { return 0; }
	}
}
