using UnityEngine;

/// <summary>
/// The player's settings and totals, kept across levels with the Persistents.
/// </summary>
public class PlayerManager : MonoBehaviour
{
	public static PlayerManager SP;

	[HideInInspector]
	public bool hasLoadedInfo = false;
	[HideInInspector]
	public bool enableSFX = true;
	[HideInInspector]
	public int totalShots = 0;
	[HideInInspector]
	public int totalCrashes = 0;
	[HideInInspector]
	public int totalHits = 0;

	void Awake()
	{
		SP = this;
	}

	void Start()
	{
		// The options keep the SFX setting in the player's preferences.
		enableSFX = PlayerPrefs.GetInt("enableSFX", 1) == 1;
		hasLoadedInfo = true;
	}
}
