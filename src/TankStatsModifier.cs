using UnityEngine;

/// <summary>
/// A tank's stats; a heavier tank (tankMass 0..10) is pushed less by explosions.
/// </summary>
public class TankStatsModifier : MonoBehaviour
{
	public float tankMass = 5f;
}
