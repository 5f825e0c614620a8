/*
 * Drives the visual and feedback side of a vehicle. In each fixed step it tilts and rolls the
 * model from the change in the chassis's forward and sideways velocity, and moves each hinge
 * joint's first child to follow the model; AI-tagged vehicles skip all of this. On the local
 * player, changes in skid and boost state go out as RPCs, or as direct calls when the view has no
 * owner. Update turns the resulting flags into particle output and flashes two lights. Collisions
 * and explosions record who last hit the vehicle, with long-shot and air-shot flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleGraphics : Photon.MonoBehaviour {

	private VehiclePhysics player;
	
	// Particles
	public GameObject boost;
	public GameObject skidding;
	

	// Components' references
	public Transform vehicleModel;
	private HingeJoint[] jointsInChildren;
	
	// Model rotation
	public float forwardWeightTransfer = 80.0f;
	public float sideWeightTransfer = 125.0f;
	public float weightTransferFriction = 5.0f;
	public float maxTilt = 10.0f;
	public float maxRoll = 10.0f;
	private Vector3 weightRotation = Vector3.zero;
	private Vector3 modelRotation = Vector3.zero;
	private float prevForwardVel = 0.0f;
	private float prevSideVel = 0.0f;
	
	// Skid effect
	private bool showSkidding = false;
	private bool showBoost = false;
	
	// Vehicle lights
	[System.NonSerialized]
	public bool toggleLights = false;
	public Light light1 = null;
	public Light light2 = null;

	// Death
	private bool isAI;
	[HideInInspector]
	public GameObject lastHitBy = null;
	[HideInInspector]
	public bool lastHitLongShot = false;
	[HideInInspector]
	public bool lastHitAirShot = false;
	private float lastHitByTime = 0.0f;

	/// <summary>
	/// On low-end devices or Android, every child renderer is handed to
	/// PlatformQualitySettings.SetDiffuseRenderer; the exact opposite condition gates the model
	/// tilt in FixedUpdate.
	/// </summary>
	void Awake()
	{
		List<Renderer> renderers = new List<Renderer>();
		Component[] renderersInChildren = transform.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer r in renderersInChildren)
		{
			renderers.Add(r);
		}
		if (GameUtils.IsLowEndDevice() || Application.platform == RuntimePlatform.Android)
		{
			PlatformQualitySettings.SetDiffuseRenderer(renderers.ToArray());
		}
	}

	void Start ()
	{
		player = gameObject.GetComponent<VehiclePhysics>();
		jointsInChildren = GetComponentsInChildren<HingeJoint>();
		// AI status is read once from the tag; an AI vehicle returns at the top of FixedUpdate, so
		// it gets no model tilt and never sends skid or boost changes.
		isAI = gameObject.tag == "AI";
	}

	/// <summary>
	/// Clears the last-hit record but leaves lastHitByTime, which is zeroed again whenever a new
	/// hit is recorded.
	/// </summary>
	public void Reset()
	{
		lastHitBy = null;
		lastHitAirShot = false;
		lastHitLongShot = false;
	}

	void FixedUpdate ()
	{
		if (isAI)
		{
			return;
		}

		if (vehicleModel)
		{
			if (!GameUtils.IsLowEndDevice() && Application.platform != RuntimePlatform.Android)
			{
				// The model's rotation is rebuilt from zero each step, so Rotate below applies
				// only this step's smoothed modelRotation instead of adding to last step's.
				vehicleModel.localEulerAngles = Vector3.zero;
				
				Vector3 newModelRotation = modelRotation;
				
				// The velocity change since the previous fixed step drives the weight shift; both
				// velocities are stored at the end of the step for the next comparison.
				float forwardWeightTransferTo = player.chassis.forwardVelocity - prevForwardVel;
				float sideWeightTransferTo = player.chassis.sideVelocity - prevSideVel;
				
				weightRotation.x = weightRotation.x - forwardWeightTransferTo * Time.fixedDeltaTime * forwardWeightTransfer;
				weightRotation.z = weightRotation.z - sideWeightTransferTo * Time.fixedDeltaTime * sideWeightTransfer;
				
				// Proportional decay: with weightTransferFriction 5 and a 0.02 s step, 10% of the
				// accumulated rotation is removed each step.
				Vector3 frictionDecrease = weightRotation * weightTransferFriction * Time.fixedDeltaTime;
				weightRotation = weightRotation - frictionDecrease;
				
				// Scaling keeps the sign while capping the size: a roll of -15 with maxRoll 10
				// becomes -15 * 10 / 15 = -10.
				if (Mathf.Abs(weightRotation.z) > maxRoll)
				{
					weightRotation.z *= maxRoll / Mathf.Abs(weightRotation.z);
				}
				
				if (Mathf.Abs(weightRotation.x) > maxTilt)
				{
					weightRotation.x *= maxTilt / Mathf.Abs(weightRotation.x);
				}
				
				// The weight rotation is used only when grounded on this and the previous step;
				// otherwise the target is zero, so the model eases back to level in the air.
				if (player.chassis.onGround && player.chassis.wasOnGround)
				{
					newModelRotation = weightRotation;
				}
				else
				{
					newModelRotation = Vector3.zero;
				}
				
				float deltaFix = 0.1f;
				// Moves modelRotation 10% of the way toward the target each fixed step, a fixed
				// fraction that does not depend on the step length.
				modelRotation -= (modelRotation - newModelRotation) * deltaFix;
				
				vehicleModel.Rotate(modelRotation, Space.Self);
				
				prevForwardVel = player.chassis.forwardVelocity;
				prevSideVel = player.chassis.sideVelocity;
			
				// MODEL SPRING 
				vehicleModel.transform.position = transform.position;
				
				// Each hinge joint's first child is placed where the joint's local position lands
				// on the rotated model and given the model's rotation, so these parts follow the
				// tilt; every such joint object needs at least one child.
				foreach (HingeJoint hj in jointsInChildren)
				{
					Vector3 modelPos = vehicleModel.TransformPoint(hj.transform.localPosition);
					hj.transform.GetChild(0).position = modelPos;
					
					hj.transform.GetChild(0).localRotation = Quaternion.Euler(modelRotation);
				}
			}
		}

		if (photonView)
		{
			if (GameUtils.IsLocalPlayer(photonView, false))
			{
				bool sendSkidding = player.chassis.skidding && player.chassis.onGround;
				bool sendBoost = player.input.boostInput;
				
				// A message is sent only when the wanted state differs from the shown one. The
				// shown flag changes only when SetSkidding runs, and with PhotonTargets.All that
				// includes this client.
				if (sendSkidding != showSkidding)
				{
					// With no owner, the state is set locally instead of going through an RPC.
					if (photonView.owner != null)
					{
						photonView.RPC("SetSkidding", PhotonTargets.All, sendSkidding);
					}
					else
					{
						SetSkidding(sendSkidding);
					}
				}
				if (sendBoost != showBoost)
				{
					if (photonView.owner != null)
					{
						photonView.RPC("SetBoost", PhotonTargets.All, sendBoost);
					}
					else
					{
						SetBoost(sendBoost);
					}
				}
			}
		}
	}

	[RPC]
	public void SetSkidding(bool skid)
	{
		showSkidding = skid;
	}

	[RPC]
	public void SetBoost(bool boost)
	{
		showBoost = boost;
	}
	
	void Update () 
	{
		// The timer advances only while grounded, so time in the air does not count; after 5 s on
		// the ground the hit credit is dropped.
		if (lastHitBy != null && player.chassis.onGround)
		{
			lastHitByTime += Time.deltaTime;
			if (lastHitByTime >= 5.0f)
			{
				lastHitBy = null;
			}
		}
		
		if (showSkidding)
		{
			foreach (ParticleEmitter em in skidding.GetComponentsInChildren<ParticleEmitter>())
			{
				em.emit = true;
				// Emission scales with speed: at 10 units/s it is 200 to 250.
				em.minEmission = player.rigidbody.velocity.magnitude * 20.0f;
				em.maxEmission = player.rigidbody.velocity.magnitude * 25.0f;
			}
		}
		else
		{
			foreach (ParticleEmitter em in skidding.GetComponentsInChildren<ParticleEmitter>())
			{
				em.emit = false;
			}
		}
		
		if (showBoost)
		{
			foreach (ParticleEmitter em in boost.GetComponentsInChildren<ParticleEmitter>())
			{
				em.emit = true;
			}
			foreach (ParticleSystem ps in boost.GetComponentsInChildren<ParticleSystem>())
			{
				if (!ps.isPlaying)
				{
					ps.Play();
				}
			}
		}
		else
		{
			foreach (ParticleEmitter em in boost.GetComponentsInChildren<ParticleEmitter>())
			{
				em.emit = false;
			}
			foreach (ParticleSystem ps in boost.GetComponentsInChildren<ParticleSystem>())
			{
				if (!ps.isStopped)
				{
					ps.Stop();
				}
			}
		}
		
		if (toggleLights)
		{
			float halfInterval = 0.35f;
			// Lights alternate over a 0.7 s cycle: light2 is lit for the first 0.35 s and light1
			// for the second.
			if (Mathf.Repeat(Time.time, halfInterval * 2.0f) > halfInterval)
			{
				// interval 0
				if (light1)
				{
					light1.enabled = true;
				}
				if (light2)
				{
					light2.enabled = false;
				}
			}
			else
			{
				// interval 1
				if (light1)
				{
					light1.enabled = false;
				}
				if (light2)
				{
					light2.enabled = true;
				}
			}
		}
		else
		{
			if (light1)
			{
				light1.enabled = false;
			}
			if (light2)
			{
				light2.enabled = false;
			}
		}
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		if (GameManager.SP)
		{
			if (gameObject == GameManager.SP.GetPlayer())
			{
				GameManager.SP.SendMessage("OnObjectHit", collision.transform, SendMessageOptions.DontRequireReceiver);

				// hitVel is the closing speed along the first contact normal; dividing it by this
				// vehicle's own speed gives the ratio, so a hitVel of 12 at a speed of 9 gives
				// 1.33 and passes both the 10 and 1.2 thresholds.
				float hitVel = Vector3.Dot(collision.contacts[0].normal, collision.relativeVelocity);
				float angle = hitVel / rigidbody.velocity.magnitude;
				if (hitVel > 10.0f && angle > 1.2f && GameUtils.AreWeInGame())
				{
					EffectsManager.SP.SpawnEffect("VehicleCollision", collision.contacts[0].point + Vector3.up * 0.75f);
					AudioManager.SP.PlaySound("car-colission-0" + Random.Range(1, 4),null, false, Random.RandomRange(0.4f, 0.8f), true, Random.RandomRange(0.9f, 1.1f)).transform.position = collision.contacts[0].point;
				}
			}
		}

		if (collision.gameObject.GetComponent<VehiclePhysics>())
		{
			// When both vehicles run this handler, only the one with the larger instance ID spawns
			// the effect and sound, so a vehicle-on-vehicle crash plays them once.
			if (gameObject.GetInstanceID() > collision.gameObject.GetInstanceID())
			{
				EffectsManager.SP.SpawnEffect("VehicleCollision", collision.contacts[0].point + Vector3.up * 0.75f);
				AudioManager.SP.PlaySound("car-colission-0" + Random.Range(1, 4),null, false, Random.RandomRange(0.4f, 0.8f), true, Random.RandomRange(0.9f, 1.1f)).transform.position = collision.contacts[0].point;
			}
			SendMessage("VehicleCollision", collision.gameObject, SendMessageOptions.DontRequireReceiver);
			if (GameManager.SP)
			{
				if (gameObject == GameManager.SP.GetPlayer())
				{
					GameManager.SP.SendMessage("VehicleCollision", collision.gameObject, SendMessageOptions.DontRequireReceiver);
					PlayerManager.SP.totalCrashes++;
				}
			}
			// Records the other vehicle as this one's last hitter and clears the shot flags, since
			// a ram is neither a long shot nor an air shot.
			if (GameUtils.IsLocalPlayer(gameObject.GetPhotonView(), true))
			{
				lastHitBy = collision.gameObject;
				lastHitByTime = 0.0f;
				lastHitAirShot = false;
				lastHitLongShot = false;
			}
		}
	}

	/// <summary>
	/// The vehicle running this is the one excluded from the loop. Every other player within 80% of
	/// the radius gets whoShot as its last hitter, a long-shot flag if it is over 75 units from
	/// whoShot, an air-shot flag if whoShot is airborne, a TankExplosion message and an explosion
	/// force.
	/// </summary>
	public void TriggerExplosion(Vector3 explosionPos, float radius, float firepower, GameObject whoShot)
	{
		EffectsManager.SP.SpawnEffect("BombExplosion", explosionPos);
		AudioManager.SP.PlaySound("bomb-explode", null, false, 1.0f, true, 1.0f).transform.position = explosionPos;

		bool hitPlayer = false;
		GameObject[] allPlayers = GameManager.SP.GetAllPlayers();
		foreach (GameObject player in allPlayers)
		{
			if (gameObject != player)
			{
				if (Vector3.Distance(explosionPos, player.transform.position) < radius * 0.8f) // only send to nearby tanks
				{
					hitPlayer = true;
					player.GetComponent<VehicleGraphics>().lastHitBy = whoShot;
					player.GetComponent<VehicleGraphics>().lastHitByTime = 0.0f;

					if (Vector3.Distance(player.transform.position, whoShot.transform.position) > 75.0f)
					{
						player.GetComponent<VehicleGraphics>().lastHitLongShot = true;
					}
					else
					{
						player.GetComponent<VehicleGraphics>().lastHitLongShot = false;
					}
					
					if (!whoShot.GetComponent<VehiclePhysics>().chassis.onGround)
					{
						player.GetComponent<VehicleGraphics>().lastHitAirShot = true;
					}
					else
					{
						player.GetComponent<VehicleGraphics>().lastHitAirShot = false;
					}

					player.SendMessage("TankExplosion", whoShot, SendMessageOptions.DontRequireReceiver);
					
					if (GameUtils.IsLocalPlayer(photonView, false))
					{
						Achievements.SP.CheckAchievement(Achievement.SHOT_PLAYER, true);
					}
				
					float heavyModifier = 1.0f;
					if (player.GetComponent<TankStatsModifier>())
					{
						// Heavier tanks are pushed less: tankMass 0 gives 1.3, 5 gives 0.9 and 10
						// gives 0.5; Lerp clamps its factor, so masses above 10 stay at 0.5.
						heavyModifier = Mathf.Lerp(1.3f, 0.5f, player.GetComponent<TankStatsModifier>().tankMass / 10.0f);
					}

					player.rigidbody.AddExplosionForce(firepower * heavyModifier, explosionPos, radius, 2.0f, ForceMode.Acceleration); 
				}
			}
		}
		if (GameUtils.IsLocalPlayer(photonView, false))
		{
			// Sent only to others, because this client has already applied the explosion above.
			photonView.RPC("NetworkedExplosion", PhotonTargets.Others, explosionPos, radius, firepower);

			if (hitPlayer && GameUtils.IsInTankMode())
			{
				PlayerManager.SP.totalHits++;
			}
		}
	}

	[RPC]
	public void NetworkedExplosion(Vector3 explosionPos, float radius, float firepower, PhotonMessageInfo info)
	{
		// On the receiving side, the explosion is replayed with this vehicle's object as both the
		// excluded vehicle and the shooter.
		TriggerExplosion(explosionPos, radius, firepower, gameObject);
	}
}
