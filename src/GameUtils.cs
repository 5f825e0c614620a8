using UnityEngine;

/// <summary>
/// Platform, device and level checks used throughout the game.
/// </summary>
public static class GameUtils
{
	public static bool IsMobile()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static bool IsStandalone()
	{
		return Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer
			|| Application.platform == RuntimePlatform.LinuxPlayer;
	}

	// A mobile device with less than 1 GB of memory.
	public static bool IsLowEndDevice()
	{
		return IsMobile() && SystemInfo.systemMemorySize < 1024;
	}

	// A level with a GameManager is a game level, not a menu.
	public static bool AreWeInGame()
	{
		return GameManager.SP != null;
	}

	public static bool IsInTankMode()
	{
		return Application.loadedLevelName == "_8TankBattles";
	}

	/// <summary>
	/// Whether the view's vehicle is run by this client: the local player's, or with includeBots a
	/// bot's (tagged "AI") that this client runs.
	/// </summary>
	public static bool IsLocalPlayer(PhotonView view, bool includeBots)
	{
		if (view == null)
			return false;
		if (view.tag == "AI")
			return includeBots && view.isMine;
		return view.isMine;
	}
}
