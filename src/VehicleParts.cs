/*
 * Serializable settings groups for a vehicle's chassis, steering and stunting. Public fields with
 * defaults are tunables, while the NonSerialized fields hold runtime state that is not saved with
 * the object. The chassis ground, skid and velocity state is what VehicleGraphics reads to tilt
 * the model and start skid particles.
 */
using UnityEngine;

[System.Serializable]
public class Chassis
{
	
	[System.NonSerialized]
	public bool onGround = false;
	[System.NonSerialized]
	public bool wasOnGround;
	[System.NonSerialized]
	public float gripFactor;
	[System.NonSerialized]
	public bool skidding;
	[System.NonSerialized]
	public float forwardVelocity;
	[System.NonSerialized]
	public float sideVelocity;
	[System.NonSerialized]
	public float sideAccel;
	public float gravity = 20.0f;
	public float thrustForce = 20.0f;
	public float boostForce = 10.0f;
	public float airFriction = 0.2f;
	public float sidewaysFriction = 4.0f;
	public float forwardFriction = 0.15f;
	public float velocityLossInCorners = 0.25f; // how much grip is lost when turning
	public float sidewaysVelocityToSkid = 15.0f;
	public float sidewaysVelocityToStopSkid = 5.0f;
	public float sidewaysAccelToStopSkid = 0.75f;
	public float sidewaysFrictionSkidding = 2.0f;
	public float forwardFrictionHandbraking = 0.75f;
	public float minSpeedToStop = 0.1f; // below this speed, the vehicle velocity and angular momentums are reset
	public float lowerCenterOfMass = 1.0f;
	public float adjustCenterOfMassZ = 0.0f;
	public bool manualAngularMomentum = true;
	public float angularFrictionGrounded = 5.0f;
	public float angularFrictionInAir = 0.5f;
	[System.NonSerialized]
	public Vector3 angularVelocity = Vector3.zero;
	[System.NonSerialized]
	public bool wasSkidding = true;
	[System.NonSerialized]
	public Vector3 groundNormal = Vector3.zero;
}

[System.Serializable]
public class Steering
{
	[System.NonSerialized]
	public float wheelBase;
	
	[System.NonSerialized]
	public Vector3 turnSpeed = Vector3.zero;
	[System.NonSerialized]
	public float wheelTurnAmount;
	public float turnAccel = 350.0f;
	public float maxTurnSpeed = 100.0f; 
	public float minSpeedForFullSteering = 20.0f;
	public float speedToStartReducingMaxTurnSpeed = 30.0f;
	public float speedForMaximumTurnSpeedReduction = 80.0f;
	public float maxTurnSpeedAtFullSpeed = 50.0f;
}

[System.Serializable]
public class Stunting
{
	[System.NonSerialized]
	public float inAirSmoothMultiplier = 0.0f;
	[System.NonSerialized]
	public bool predicted = false;
	[System.NonSerialized]
	public Vector3 predictedNormal = Vector3.zero;
	[System.NonSerialized]
	public bool resetMode = false;
	[System.NonSerialized]
	public Vector3 lastPredictedPos = Vector3.zero;
	[System.NonSerialized]
	public Vector3 lastPredictedVel = Vector3.zero;
	public float griplessTurnAccel = 250.0f;
	public float turnFriction = 1.5f;
	/// <summary>
	/// predictionFramesPerTrace is the only integer tunable in these groups; the rest are floats or
	/// flags.
	/// </summary>
	public int predictionFramesPerTrace = 20;
	public float correctionSpeed = 1.0f;
	public float correctionAccel = 1.0f;
	public bool onlyTiltCorrection = true;
}
