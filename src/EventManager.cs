using UnityEngine;

public class EventManager : MonoBehaviour
{
	public static EventManager SP;

	// The player that the current event marks; name labels show that player in orange.
	[HideInInspector]
	public PhotonPlayer markPlayerAsYellow;

	void Awake()
	{
		SP = this;
	}
}
