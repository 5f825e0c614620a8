using UnityEngine;

/// <summary>
/// Measures the chassis state through the wheels and the rigidbody each physics step, then applies
/// the input with the chassis and steering settings.
/// </summary>
public class VehiclePhysics : MonoBehaviour
{
	public Chassis chassis = new Chassis();
	public Steering steering = new Steering();
	public VehicleInput input = new VehicleInput();
	// How far below a wheel the ground still counts as under it.
	public float wheelGroundDistance = 0.5f;
	[HideInInspector]
	public Wheel[] wheels;

	void Awake()
	{
		wheels = GetComponentsInChildren<Wheel>();
	}

	void FixedUpdate()
	{
		chassis.wasOnGround = chassis.onGround;
		chassis.onGround = false;
		foreach (Wheel wh in wheels)
		{
			RaycastHit hit;
			wh.onGround = Physics.Raycast(wh.transform.position, -transform.up, out hit, wheelGroundDistance);
			chassis.onGround |= wh.onGround;
		}

		Vector3 velocity = rigidbody.velocity;
		float lastSideVelocity = chassis.sideVelocity;
		chassis.forwardVelocity = Vector3.Dot(velocity, transform.forward);
		chassis.sideVelocity = Vector3.Dot(velocity, transform.right);
		chassis.sideAccel = chassis.sideVelocity - lastSideVelocity;

		// Skidding starts above one sideways speed and ends only below a lower one, once the
		// sideways speed has settled.
		chassis.wasSkidding = chassis.skidding;
		float sideSpeed = Mathf.Abs(chassis.sideVelocity);
		if (sideSpeed > chassis.sidewaysVelocityToSkid)
			chassis.skidding = true;
		else if (sideSpeed < chassis.sidewaysVelocityToStopSkid && Mathf.Abs(chassis.sideAccel) < chassis.sidewaysAccelToStopSkid)
			chassis.skidding = false;

		if (chassis.onGround)
		{
			float thrust = input.thrustInput * chassis.thrustForce + (input.boostInput ? chassis.boostForce : 0);
			float forwardFriction = input.handbrakeInput ? chassis.forwardFrictionHandbraking : chassis.forwardFriction;
			float sideFriction = chassis.skidding ? chassis.sidewaysFrictionSkidding : chassis.sidewaysFriction;
			velocity += (transform.forward * (thrust - chassis.forwardVelocity * forwardFriction)
				- transform.right * chassis.sideVelocity * sideFriction) * Time.fixedDeltaTime;

			// The steering input drives the turn speed, whose limit falls with speed; bots set the
			// turn speed directly.
			float maxTurnSpeed = Mathf.Lerp(steering.maxTurnSpeed, steering.maxTurnSpeedAtFullSpeed,
				Mathf.InverseLerp(steering.speedToStartReducingMaxTurnSpeed, steering.speedForMaximumTurnSpeedReduction, velocity.magnitude));
			steering.turnSpeed.y = Mathf.MoveTowards(steering.turnSpeed.y, input.steeringInput * maxTurnSpeed, steering.turnAccel * Time.fixedDeltaTime);
			transform.Rotate(steering.turnSpeed * Time.fixedDeltaTime);
		}
		else
		{
			velocity -= Vector3.up * chassis.gravity * Time.fixedDeltaTime;
		}
		rigidbody.velocity = velocity;
	}
}
