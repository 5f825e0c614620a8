using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	public static GameManager SP;

	void Awake()
	{
		SP = this;
	}

	/// <summary>
	/// The local player's vehicle.
	/// </summary>
	public GameObject GetPlayer()
	{
		foreach (GameObject player in GetAllPlayers())
		{
			if (GameUtils.IsLocalPlayer(player.GetPhotonView(), false))
				return player;
		}
		return null;
	}

	/// <summary>
	/// Every vehicle in the level: the players' (tagged "Player") and the bots' (tagged "AI").
	/// </summary>
	public GameObject[] GetAllPlayers()
	{
		List<GameObject> players = new List<GameObject>(GameObject.FindGameObjectsWithTag("Player"));
		players.AddRange(GameObject.FindGameObjectsWithTag("AI"));
		return players.ToArray();
	}
}
