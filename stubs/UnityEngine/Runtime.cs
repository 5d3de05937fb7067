// Stand-in for UnityEngine's runtime services (Time, Input, Debug, Application, Screen, Cursor, Resources, JsonUtility,
// coroutine yield instructions, attributes, SceneManager), written for this project and driven by StandIn.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using StandIn;

namespace UnityEngine
{
	public static class Time
	{
		static float scaledDelta, unscaledDelta;
		internal static bool inFixedStep;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime => inFixedStep ? fixedDeltaTime : scaledDelta;
		public static float unscaledDeltaTime => unscaledDelta;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static int frameCount { get; private set; }
		internal static void BeginFrame(float dt)
		{
			unscaledDelta = dt;
			scaledDelta = dt * timeScale;
			time += scaledDelta;
			unscaledTime += dt;
			frameCount++;
		}
	}

	/// <summary>
	/// Members are numbered from 0 in the order listed, unlike Unity, whose KeyCode values follow
	/// character codes, so casting an int to or from KeyCode gives other keys here.
	/// </summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Clear, Return, Pause, Escape, Space, Exclaim, DoubleQuote, Hash, Dollar, Ampersand, Quote,
		LeftParen, RightParen, Asterisk, Plus, Comma, Minus, Period, Slash,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon, Semicolon, Less, Equals, Greater, Question, At, LeftBracket, Backslash, RightBracket, Caret, Underscore, BackQuote,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete, Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		LeftCommand, RightCommand, LeftWindows, RightWindows, AltGr, Help, Print, SysReq, Break, Menu,
		Mouse0, Mouse1, Mouse2,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
		JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode k) => InputState.down.Contains(k);
		public static bool GetKeyUp(KeyCode k) => InputState.up.Contains(k);
		/// <summary>
		/// An unknown key name gives false here, where Unity throws an ArgumentException.
		/// </summary>
		public static bool GetKeyDown(string name) => InputState.Key(name, out KeyCode k) && GetKeyDown(k);
		public static bool GetKeyUp(string name) => InputState.Key(name, out KeyCode k) && GetKeyUp(k);
		/// <summary>
		/// A name that is neither a button nor an axis gives false here, where Unity throws an
		/// ArgumentException.
		/// </summary>
		public static bool GetButtonDown(string name) => InputState.ButtonKeys(name).Any(GetKeyDown);
		public static bool GetButtonUp(string name) => InputState.ButtonKeys(name).Any(GetKeyUp);
		/// <summary>
		/// An unknown axis gives 0 here, where Unity throws an ArgumentException.
		/// </summary>
		public static float GetAxisRaw(string name) => InputState.Axis(name);
		public static bool anyKeyDown => InputState.down.Count > 0;
		/// <summary>
		/// Always empty here; Unity lists the connected controllers.
		/// </summary>
		public static string[] GetJoystickNames() => new string[0];
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Log.WriteLine(message);
		public static void LogWarning(object message) => Engine.Log.WriteLine("Warning: " + message);
		public static void LogError(object message) => Engine.Log.WriteLine("Error: " + message);
	}

	public static class Application
	{
		public static string persistentDataPath = "";
		public static string streamingAssetsPath => Path.Combine(Engine.ResourcesRoot, "..", "StreamingAssets");
		public static string loadedLevelName => Engine.ActiveScene;
		/// <summary>
		/// Writes quit to the engine output once and sets a flag instead of closing anything; Unity
		/// ends the player.
		/// </summary>
		public static void Quit()
		{
			if (!Engine.QuitRequested) Engine.Output.WriteLine("quit");
			Engine.QuitRequested = true;
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	/// <summary>There is no window: the screen only remembers the resolution and mode it is given.</summary>
	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen = true;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Cursor { public static bool visible = true; }

	public static class Resources
	{
		/// <summary>Loads a text asset from Assets/Resources (path without extension); null when missing.</summary>
		public static T Load<T>(string path) where T : Object => Load(path) as T;
		public static Object Load(string path)
		{
			string full = Path.Combine(Engine.ResourcesRoot, path);
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string found = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file);
			return found == null ? null : new TextAsset(file, File.ReadAllBytes(found));
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			AllowTrailingCommas = true,
			ReadCommentHandling = JsonCommentHandling.Skip,
			NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
		};
		static readonly JsonSerializerOptions pretty = new JsonSerializerOptions(options) { WriteIndented = true };
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
		/// <summary>
		/// System.Text.Json writes public fields and public properties and skips private fields
		/// even with SerializeField, unlike Unity's JsonUtility, which takes public and
		/// SerializeField fields but no properties.
		/// </summary>
		public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);
	}

	public class YieldInstruction { }
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		internal float seconds;
		float until = -1;
		public WaitForSecondsRealtime(float time) { seconds = time; }
		public override bool keepWaiting { get { if (until < 0) until = Time.unscaledTime + seconds; return Time.unscaledTime < until; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int readyFrame;
		internal Func<bool> until;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Destroys all but DontDestroyOnLoad objects and has the start program build the named scene (at the end of the frame).</summary>
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
	}
}

namespace StandIn
{
	using UnityEngine;

	/// <summary>Key state set by the start program, and the virtual buttons and axes of ProjectSettings/InputManager.json.</summary>
	internal static class InputState
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<(KeyCode key, bool press)> queued = new List<(KeyCode, bool)>();
		static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>();
		static readonly Dictionary<string, (KeyCode[] neg, KeyCode[] pos)> axes = new Dictionary<string, (KeyCode[], KeyCode[])>();
		static readonly KeyCode[] none = new KeyCode[0];

		class Settings { public AxisDef[] axes; public ButtonDef[] buttons; }
		class AxisDef { public string name; public string[] negative, positive; }
		class ButtonDef { public string name; public string[] keys; }

		internal static void LoadSettings(string path)
		{
			if (path == null || !File.Exists(path)) return;
			var s = JsonUtility.FromJson<Settings>(File.ReadAllText(path));
			foreach (ButtonDef b in s.buttons ?? new ButtonDef[0]) buttons[b.name] = Keys(b.keys);
			foreach (AxisDef a in s.axes ?? new AxisDef[0]) axes[a.name] = (Keys(a.negative), Keys(a.positive));
		}
		static KeyCode[] Keys(string[] names) => (names ?? new string[0]).Select(n => Enum.Parse<KeyCode>(n, true)).ToArray();

		internal static void Queue(KeyCode k, bool press) => queued.Add((k, press));

		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			foreach (var (key, press) in queued)
			{
				if (press) { if (held.Add(key)) down.Add(key); }
				else if (held.Remove(key)) up.Add(key);
			}
			queued.Clear();
		}

		internal static KeyCode[] ButtonKeys(string name)
		{
			if (buttons.TryGetValue(name, out KeyCode[] k)) return k;
			return axes.TryGetValue(name, out var a) ? a.pos : none;
		}

		internal static float Axis(string name)
		{
			if (!axes.TryGetValue(name, out var a)) return 0;
			return (a.pos.Any(held.Contains) ? 1 : 0) - (a.neg.Any(held.Contains) ? 1 : 0);
		}

		/// <summary>Unity's key names ("a", "space", "up", "joystick 1 button 7"…); joystick buttons never press: no pads.</summary>
		internal static bool Key(string name, out KeyCode k)
		{
			k = KeyCode.None;
			string n = name.Trim().ToLowerInvariant();
			if (n.StartsWith("joystick")) return false;
			switch (n)
			{
				case "up": k = KeyCode.UpArrow; return true;
				case "down": k = KeyCode.DownArrow; return true;
				case "left": k = KeyCode.LeftArrow; return true;
				case "right": k = KeyCode.RightArrow; return true;
				case "enter": k = KeyCode.Return; return true;
			}
			if (n.Length == 1 && char.IsDigit(n[0])) n = "alpha" + n;
			return Enum.TryParse(n.Replace(" ", ""), true, out k);
		}
	}
}
