using UnityEngine;

public class EventGUI : MonoBehaviour
{
	public static EventGUI SP;

	// While the tank scoreboard shows, the bots hold still.
	[HideInInspector]
	public bool showingTankScoreboard = false;

	void Awake()
	{
		SP = this;
	}
}
