/// <summary>
/// Shared constants for screen and arena size, plus static mode flags. Controller reads SWITCHMODE
/// and PSMODE to choose its input and vibration path.
/// </summary>
public class Constant
{
	public const float SCREENW = 48;
	public const float SCREENH = 27;
	public const float ARENAH = 23.2f;
	public const float ARENAOFFSET = 3.8f;
	public const float ARENAMIDY = -1.9f;
	public static string VERSION;
	public static bool DEBUGMODE;
	public static bool CHEATMODE;
	public static bool EXPOMODE = false;
	public static bool DEMOMODE = false;
	public static bool SWITCHMODE = false;
	public static bool PSMODE = false;
}
