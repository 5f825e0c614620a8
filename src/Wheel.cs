using UnityEngine;

/// <summary>
/// A wheel of a vehicle; VehiclePhysics checks the ground below it each physics step.
/// </summary>
public class Wheel : MonoBehaviour
{
	[System.NonSerialized]
	public bool onGround = false;
}
