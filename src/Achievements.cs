using UnityEngine;
using System.Collections.Generic;

public class Achievements : MonoBehaviour
{
	public static Achievements SP;

	[HideInInspector]
	public List<Achievement> unlocked = new List<Achievement>();

	void Awake()
	{
		SP = this;
	}

	/// <summary>
	/// Unlocks the achievement, once, when its condition holds.
	/// </summary>
	public void CheckAchievement(Achievement achievement, bool condition)
	{
		if (condition && !unlocked.Contains(achievement))
			unlocked.Add(achievement);
	}
}
