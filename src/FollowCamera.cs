/*
 * Chase camera that blends two framings of a target vehicle every physics step. The follow framing
 * sits along the car's forward axis, with directionMultiplier sliding between behind (1) and in
 * front (-1) from forward speed, plus tilt and sideways displacement when side-on. The smooth
 * framing trails the car's velocity direction. lerpValue drifts towards the follow framing while
 * grounded and not skidding, and towards the smooth framing otherwise. SetTarget caches
 * VehiclePhysics and calls ResetCamera, which snaps to the follow framing and holds it for 3
 * seconds.
 */
using UnityEngine;

[System.Serializable]
public class ComboProperties
{
	public float distance = 6.0f;
	public float yOffset = 4.0f;
	
	public float xAngleOffset = 20.0f;
	
	public float rotationSmoothing_Follow = 5;
	public float positionSmoothing_Follow = 7;
	
	public float rotationSmoothing_Smooth = 5;
	public float positionSmoothing_Smooth = 3;
	
	public float smoothingFromFollowToSmooth = 1;
	public float smoothingFromSmoothToFollow = 1;
	
	public float maxRotationSpeed = 200;
	
	/// <summary>
	/// Velocity direction used by the smooth framing; it is kept normalized, with its vertical part
	/// damped.
	/// </summary>
	[System.NonSerialized]
	public Vector3 lastDirection = Vector3.zero;
	
	
	
	/// <summary>
	/// 0 gives the pure follow framing, 1 the pure smooth framing.
	/// </summary>
	[System.NonSerialized]
	public float lerpValue = 0.0f;
	
	
	/// <summary>
	/// These scale the follow framing's position and rotation smoothing; 1 leaves them unchanged.
	/// </summary>
	[System.NonSerialized]
	public float smoothingMultiplier = 1;
	
	[System.NonSerialized]
	public float smoothingMultiplier2 = 1;
	
	
	[System.NonSerialized]
	public bool goingBackwards = false;
	
	/// <summary>
	/// 1 puts the camera behind the car, -1 in front and 0 level with it; clamped to that range
	/// every step.
	/// </summary>
	[System.NonSerialized]
	public float directionMultiplier = 0;
	
	[System.NonSerialized]
	public float currentDistance = 1f;
	
	
	[System.NonSerialized]
	public float lastRotationAngle = 0f;
	
	[System.NonSerialized]
	public float extraTilt = 0f;
	
	[System.NonSerialized]
	public float displacement = 0f;
	
	/// <summary>
	/// One-shot flag that the next FixedUpdate uses up to place the camera without smoothing;
	/// resetTime counts down the time the follow framing is used alone.
	/// </summary>
	[System.NonSerialized]
	public bool reset = false;
	[System.NonSerialized]
	public float resetTime = 0f;
}





public class FollowCamera : MonoBehaviour
{
	public static FollowCamera SP;
	
	public Transform target;
	public ComboProperties combo = new ComboProperties();
	
	private VehiclePhysics physics;

	private Camera mainCam;
	private Camera secondCam;
	
	public MonoBehaviour script;
	public MonoBehaviour script2;

	public GameObject cameraEnvEffect;

	void Awake()
	{
		SP = this;
		mainCam = Camera.main;
		// The main camera's first child is expected to carry a second Camera, whose field of view
		// is kept in step.
		secondCam = mainCam.transform.GetChild(0).GetComponent<Camera>();
		
		
		if (GameUtils.IsStandalone())
		{
			script.enabled = true;
			script2.enabled = true;
		}

        // The environment effect is parented 6 units up and 12 ahead of the camera, except on
        // mobile.
        if (cameraEnvEffect != null && !GameUtils.IsMobile())
		{
			GameObject star = (GameObject)Instantiate(cameraEnvEffect,transform.position,transform.rotation);
			star.transform.parent = transform;
			star.transform.localPosition = new Vector3(0,6f,12f);
		}
		
	}
	
	void FixedUpdate()
	{

		if (GameUtils.IsInTankMode())
		{
			combo.smoothingFromSmoothToFollow = 3;
		}
		
		if (target)
		{
			float previousMulti = combo.directionMultiplier;
			float turnImpact = 0;
			// Grounded forward speed pushes the multiplier: 20 units/s over a 0.02 s step adds
			// 0.06. turnImpact keeps this step's change.
			if (physics.chassis.onGround && !physics.chassis.skidding)
			{
				combo.directionMultiplier += physics.chassis.forwardVelocity * Time.fixedDeltaTime * 0.15f;
				turnImpact = combo.directionMultiplier - previousMulti;
			}
			else
			{
				// orient towards where the car faces
				Vector3 objectUpPosition = target.position + target.up * combo.yOffset;
				Vector3 plane = target.forward * combo.currentDistance * 2f;
				Vector3 difference = transform.position - (objectUpPosition - target.forward * combo.currentDistance);
				// how far from the center we are (horizontally)
				float howFar = Vector3.Dot(plane.normalized,difference) / plane.magnitude;
				float targetDir = -(Mathf.Clamp01(howFar) - 0.5f) * 2f;
				combo.directionMultiplier -= (combo.directionMultiplier - targetDir)*0.5f * Time.fixedDeltaTime;
			}
			
			combo.directionMultiplier = Mathf.Clamp(combo.directionMultiplier,-1,1);
			// Tank mode always keeps the camera directly behind.
			if (GameUtils.IsInTankMode())
			{
				combo.directionMultiplier = 1;
				turnImpact = 0;
			}
			
			// turnImpact is boosted 40 times so sudden swings pull val away from the ends. val2 is
			// 1 when side-on (val 0) and 0 at either end.
			float val = Mathf.Clamp(combo.directionMultiplier + turnImpact * 40,-1f,1f);
			float val2 = 1-(Mathf.Abs(val));
			
			Quaternion targetRotation = target.rotation;
			
			// signDir is +1 when the camera is on the car's left. The yaw (1-val)*90*signDir is 0
			// from behind, 90 side-on and 180 from the front.
			float signDir = Mathf.Sign(Vector3.Dot(target.right,target.position - transform.position));
			// extraTilt eases at rate 4 per second towards up to 40 degrees of extra pitch when
			// side-on.
			combo.extraTilt -= (combo.extraTilt - Mathf.SmoothStep(0,1f,val2) * 40) * Time.fixedDeltaTime * 4f;
			targetRotation *= Quaternion.Euler(combo.xAngleOffset + combo.extraTilt ,(1-val)*90*signDir,0);	
			
			
			
			
			Vector3 followPosition = (target.position + target.up * combo.yOffset
									- target.forward * (combo.currentDistance) * combo.directionMultiplier);
			
			
			float val3 = Mathf.Sin(val2 * Mathf.PI/2);
			combo.displacement -= (combo.displacement - val3) * Time.fixedDeltaTime * 4f;
			// When side-on, the camera is pushed up to 5 units further out on the side it already
			// occupies.
			followPosition += combo.displacement * target.right * -signDir * 5;
			
			// Rolls with the chassis' sideways velocity.
			targetRotation *= Quaternion.Euler(0,0,physics.chassis.sideVelocity * 1);
			Quaternion combo1_targetrot = QuaternionSmooth(transform.rotation,targetRotation, combo.rotationSmoothing_Follow * Time.fixedDeltaTime * combo.smoothingMultiplier2);
			Vector3 combo1_targetPos = Vector3.Lerp(transform.position,followPosition,combo.positionSmoothing_Follow * Time.fixedDeltaTime * combo.smoothingMultiplier);	

			
			// After a reset the follow framing is used exactly, without smoothing.
			if (combo.reset)
			{
				combo1_targetPos = followPosition;
				combo1_targetrot = targetRotation;
				combo.reset = false;
			}
			
			// Get quat for the combo2
			if (target.rigidbody.velocity.magnitude > 0.5f)
			{
				
				// The direction updates only above 0.5 units/s, so a near-still car keeps its
				// heading. On the ground it turns at 10 rad/s; in the air it jumps to the
				// velocity. Scaling y by 0.75 before normalizing flattens the view.
				Vector3 targetVelocity = target.rigidbody.velocity;
				if (physics.chassis.onGround)
				{
					combo.lastDirection = Vector3.RotateTowards(combo.lastDirection,targetVelocity,Time.fixedDeltaTime * 10,10000f);
				}
				else
				{
					combo.lastDirection = targetVelocity;
				}
				combo.lastDirection.y *= 0.75f;
				combo.lastDirection.Normalize();
			}
			
			Quaternion combo2_targetrot = Quaternion.LookRotation(combo.lastDirection) * Quaternion.Euler(combo.xAngleOffset,0,0);
			
			// verticalSpring is the part of world up perpendicular to lastDirection, so the height
			// offset tilts with the direction of travel.
			Vector3 verticalSpring = Vector3.Cross(combo.lastDirection,Vector3.Cross(Vector3.up,combo.lastDirection)).normalized;
			Vector3 combo2_followPosition = target.position + verticalSpring * combo.yOffset - combo.lastDirection * combo.currentDistance;

			if (physics.chassis.onGround)
			{
				combo2_targetrot *= Quaternion.Euler(0,0,physics.chassis.sideVelocity * 0.75f);
			}
			
			Quaternion combo2_targetSmoothRotation = QuaternionSmooth(transform.rotation,combo2_targetrot, combo.positionSmoothing_Smooth * Time.fixedDeltaTime );
			Vector3 combo2_targetPosition = Vector3.Lerp(transform.position,combo2_followPosition, combo.rotationSmoothing_Smooth * Time.fixedDeltaTime);
			
			
			
			
			
			
			
			// While resetTime is positive, the follow framing is applied directly and the blend is
			// skipped.
			if (combo.resetTime <= 0)
			{
				// Mix with previous camera
				bool isFollow = physics.chassis.onGround && !physics.chassis.skidding;
				if (GameUtils.IsInTankMode())
				{
					// In tank mode skidding doesn't force the smooth framing.
					isFollow = physics.chassis.onGround;
				}
				if (isFollow)
				{
					combo.lerpValue = Mathf.Lerp(combo.lerpValue,0 , combo.smoothingFromSmoothToFollow * Time.fixedDeltaTime);
				}
				else
				{
					combo.lerpValue = Mathf.Lerp(combo.lerpValue,1 , combo.smoothingFromFollowToSmooth * Time.fixedDeltaTime);
				}

				transform.position = Vector3.Lerp(combo1_targetPos,combo2_targetPosition, combo.lerpValue);
				transform.rotation = Quaternion.Slerp(combo1_targetrot,combo2_targetSmoothRotation, combo.lerpValue);
			}
			else
			{
				transform.position = combo1_targetPos;
				transform.rotation = combo1_targetrot;
				combo.resetTime -= Time.fixedDeltaTime;
			}
			
			float speedMagnitude = target.rigidbody.velocity.magnitude;
			float smooth = Mathf.Lerp(combo.positionSmoothing_Follow,combo.positionSmoothing_Smooth,combo.lerpValue);
			// Distance shrinks with speed: with distance 6, speed 10 and smoothing 7,
			// currentDistance = 6 - 10/7*1.1 ≈ 4.43.
			combo.currentDistance = combo.distance - (speedMagnitude) / (smooth) * 1.1f;

			// The target FOV rises from 60 at 20 units/s to 100 at 80, plus 10 when boosting.
			// Desktop eases 10% of the gap per step; mobile keeps its FOV but shortens the
			// distance by only 0.75 of that amount.
			float t = Mathf.InverseLerp(20,80,speedMagnitude);
			float targetFOV = Mathf.Lerp(60,100,t);
			
			if (physics.input.boostInput)
				targetFOV += 10;
				
				
			if (GameUtils.IsMobile())
			{
				combo.currentDistance = combo.distance - (speedMagnitude) * 0.75f / (smooth) * 1.1f;
			}
			else
			{
				mainCam.fieldOfView -= (mainCam.fieldOfView - targetFOV)*0.1f;
				secondCam.fieldOfView = mainCam.fieldOfView;
			}
			float t2 = Mathf.InverseLerp(40,200,speedMagnitude);
			// Shake grows from 0 at 40 units/s to 1.75 degrees at 200, plus 0.25 when boosting,
			// and is applied after the blend every step.
			float vibrateAm = Mathf.Lerp(0,1.75f,t2);
			if (physics.input.boostInput)
			{
				vibrateAm += 0.25f;
			}
			
			transform.Rotate(Random.onUnitSphere * vibrateAm);

		}
	}

	public Quaternion QuaternionSmooth(Quaternion from,Quaternion to,float smoothing)
	{
		return Quaternion.Slerp(from,to,smoothing);
	}
	
	public void SetTarget(Transform newtransform)
	{
		target = newtransform;
		physics = target.GetComponent<VehiclePhysics>();
		// Seeding from the car's forward gives the smooth framing a valid heading before the car
		// moves.
		combo.lastDirection = newtransform.forward;
		ResetCamera();
	}
	
	public void ResetCamera()
	{
		combo.reset = true;
		combo.resetTime = 3f;
		combo.directionMultiplier = 1;
		combo.currentDistance = combo.distance;
		combo.lerpValue = 0;
		combo.extraTilt = 0;
		combo.displacement = 0;
	}
}
