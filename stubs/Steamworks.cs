// Stand-in for Steamworks.NET (namespace Steamworks) and its SteamManager sample script: Steam is not running, so nothing is ever dispatched; written for this project, not the real library.
namespace Steamworks
{
	public class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		Callback() { }

		public static Callback<T> Create(DispatchDelegate func) { return new Callback<T>(); }
	}

	public struct GameOverlayActivated_t
	{
		public byte m_bActive;
	}
}

public class SteamManager
{
	public static bool Initialized { get { return false; } }
}
