/*
 * Drives a bot tank. Each frame it copies its score, kills and deaths into a PhotonPlayer it
 * creates for itself, works out whether it is grounded, and steers with a NavMeshAgent through
 * three states. Update re-evaluates the state about once per second: Roaming moves to GoToTarget
 * when a randomly sampled player is near, and GoToTarget moves to ShootTarget when that player is
 * closer still. In ShootTarget, FixedUpdate turns the vehicle and fires every child Shooter.
 * Collisions and explosions call DisableAgent, which hands the body to physics until Update
 * re-enables the agent.
 */
using UnityEngine;


public class AIPlayer : MonoBehaviour
{
	public float score = 0;
	public int killStreak = 0;
	public float lastKillTime = 0;
	public int multiKill = 0;
	public GameObject lastKilledBy;
	public int deathStreak = 0;
	public float rotationSpeed = 70f;
	public int kills = 0;
	public int deaths = 0;
	public PhotonPlayer player;

	
	private string[] botNames = new string[] {"Bertha","Rage","The Potato","Mini-Maus","Boom Box","Blimp","Bison","Pom-Pom","Crawler","Bulldozer"};
	
	private NavMeshAgent agent;
	private NavMeshPath path = new NavMeshPath();

	private float disabledTime = 0;
	private float lastStateCheck = 0;
	private AIState state = AIState.Roaming;

	private GameObject target;
	private bool isOnGround = false;
	
	private Shooter[] shooters;

	private float lastXRot = 0f;

	void Awake()
	{
		// Random.Range with int bounds excludes the upper bound, so the index stays inside
		// botNames; several bots can draw the same name.
		string botName = "[BOT] "+ botNames[Random.Range(0,botNames.Length)];
		// The player record is built here rather than taken from the network; Update writes the
		// bot's stats into its customProperties.
		player = new PhotonPlayer(false,-1,botName);
		shooters = GetComponentsInChildren<Shooter>();

		// The agent is added at runtime with fixed tuning. Its stoppingDistance of 25 is below the
		// re-path threshold of 30 in Update, so a roaming bot gets a new destination before it
		// halts.
		agent = gameObject.AddComponent<NavMeshAgent>();
		agent.speed = 50;
		agent.acceleration = 25;
		agent.angularSpeed = 600;
		agent.stoppingDistance = 25;
		agent.radius = 5;
		agent.height = 0.2f;
		agent.baseOffset = 0.05f;
	}

	void OnDestroy()
	{
		// Clears this bot's PhotonView from the local Photon bookkeeping when the object goes
		// away.
		PhotonNetwork.networkingPeer.LocalCleanPhotonView(GetComponent<PhotonView>());
	}

	public void Reset()
	{
		target = null;
		state = AIState.Roaming;
		agent.enabled = true;
		
		NavMeshHit hit;
		float scatterRadius = 500f;
		// Area mask 1 limits sampling to the first nav mesh area; if no point lies within 500
		// units, the position is left as it is.
		if (NavMesh.SamplePosition(transform.position,out hit,scatterRadius,1))
		{
			transform.position = hit.position;
		}
	}

	void Update()
	{
		// While the scoreboard is showing, both the AI and the stat copying are paused.
		if (EventGUI.SP.showingTankScoreboard)
			return;
		
		player.customProperties["score"] = score;
		// totalwins is written only when absent, so an existing value is kept.
		if (!player.customProperties.ContainsKey("totalwins"))
			player.customProperties["totalwins"] = 0f;
		player.customProperties["kills"] = kills;
		player.customProperties["deaths"] = deaths;

		
		 // Raycast ground detection
		
		int wheelsOnGround = 0;
		foreach(Wheel wh in GetComponent<VehiclePhysics>().wheels)
		{
			if (wh.onGround) wheelsOnGround ++;
		}
		// Two grounded wheels count as on ground; otherwise a 0.5-unit ray down counts only hits
		// on layer 0.
		isOnGround = wheelsOnGround >= 2;
			
		if (!isOnGround)
		{
			RaycastHit hit;
			Ray ray = new Ray(transform.position,-Vector3.up);
			if (Physics.Raycast(ray,out hit,0.5f))
			{
				isOnGround = hit.collider.gameObject.layer == 0;
			}
			
			
		}

		// The agent comes back more than 2 s after DisableAgent, and only when grounded and not
		// aiming, so it does not fight physics in the air or while shooting.
		if (Time.time - disabledTime > 2 && !agent.enabled && isOnGround && state != AIState.ShootTarget)
		{
			agent.enabled = true;
		}
				
		if (agent.enabled)
		{
			if (agent.hasPath)
			{
				NavMeshHit nmHit;
				// False means the 1-unit walk along the path was not cut short, so nmHit is the
				// point 1 unit ahead. E.g. a rise of 0.5 gives heightDif 0.55 and lastXRot -24.75
				// degrees of pitch.
				if (!agent.SamplePathPosition(-1,1,out nmHit))
				{
					Vector3 agentTargetDir = nmHit.position - transform.position;
					float heightDif = agentTargetDir.y + agent.baseOffset;
					lastXRot = heightDif * -45;
				}
			}

			// Pitch keeps the last sampled value when no new sample exists, so the tilt holds
			// between samples.
			transform.localEulerAngles = new Vector3(lastXRot,transform.localEulerAngles.y,transform.localEulerAngles.z);
		}
		

		// Decisions run at most once per second, whatever the frame rate.
		if (Time.time - lastStateCheck > 1)
		{
			if (state == AIState.Roaming && agent.enabled)
			{
				// Generate a new destination if it doesn't have one
				if (!agent.hasPath || agent.remainingDistance < 30)
				{
					if (!agent.pathPending)
					{
						NavMeshHit hit;
						float scatterRadius = 500f;
						// Picks a random point up to 500 units away, snaps it to the nav mesh
						// within another 500 units and uses it as the destination.
						NavMesh.SamplePosition(transform.position+Random.insideUnitSphere*scatterRadius,out hit,scatterRadius,1);
						agent.SetDestination(hit.position);
					}
				}
					
				// Check if it's near another player, and perhaps go for it
				GameObject sample = GameManager.SP.GetAllPlayers()[Random.Range(0,GameManager.SP.GetAllPlayers().Length)];
				// The sample may be this bot itself, which is skipped. The chance rises as
				// distance shrinks: at 50 units InverseLerp(200,0,50) is 0.75, and beyond 200 it
				// is 0.
				if (sample != gameObject)
				{
					float dist = Vector3.Distance(sample.transform.position,transform.position);
					float goForTargetChance = Mathf.InverseLerp(200,0,dist);
					if (Random.value < goForTargetChance)
					{
						target = sample;
						agent.SetDestination(target.transform.position);
						state = AIState.GoToTarget;
					}
				}
			}
			else if (state == AIState.GoToTarget && agent.enabled)
			{
				// A destroyed target compares as false in Unity, which sends the bot back to
				// roaming.
				if (!target)
				{
					state = AIState.Roaming;
				}
				else
				{
					// Re-paths towards the moving target only when no earlier request is still
					// being computed.
					if (!agent.pathPending)
					{
						agent.SetDestination(target.transform.position);
					}

					float dist = Vector3.Distance(target.transform.position,transform.position);
					// The shoot chance is 1 at contact and 0 from 50 units. The give-up chance is
					// 0 below 100 and 1 beyond 300, e.g. 0.5 at 200. The two ranges don't overlap,
					// so at most one is non-zero at any distance.
					float shootChance = Mathf.InverseLerp(50,0,dist);
					float changeTargetChance = Mathf.InverseLerp(100,300,dist);
					if (Random.value < shootChance)
					{
						state = AIState.ShootTarget;
						// Half the agent's velocity is handed to the rigidbody before navigation
						// stops, so the tank coasts instead of halting dead.
						rigidbody.velocity = agent.velocity * 0.5f;
						DisableAgent();
					}
					else if (Random.value < changeTargetChance)
					{
						state = AIState.Roaming;
						target = null;
					}
				}
			}
			lastStateCheck = Time.time;
		}
	}
	
	void FixedUpdate()
	{
		if (EventGUI.SP.showingTankScoreboard)
			return;
		
		// Falls back to roaming if the target was destroyed between decisions, before target is
		// used below.
		if (state == AIState.ShootTarget && !target)
		{
			state = AIState.Roaming;
		}
		
		if (state == AIState.ShootTarget)
		{
			Vector3 dif = target.transform.position - transform.position;
			float dist = dif.magnitude;

			// Each physics step may drop back to chasing: the chance is 0 within 50 units and 1
			// from 100.
			float stopChance = Mathf.InverseLerp(50,100,dist);
			if (Random.value < stopChance)
			{
				state = AIState.GoToTarget;
			}
			
			if (isOnGround)
			{

				// turn towards target
				float angle = Vector3.Angle(transform.forward,dif);
				// Vector3.Angle is unsigned; the sign of the cross product's y tells left from
				// right.
				if (Vector3.Cross(transform.forward,dif).y < 0)
					angle = -angle;
		
				// Maps ±20 degrees to ±1, so turning runs at full rotationSpeed beyond 20 degrees
				// and eases in closer. Firing needs |angle| < 0.6, that is within 12 degrees.
				angle = Mathf.Clamp(angle,-20,20) / 20;
			
				GetComponent<VehiclePhysics>().steering.turnSpeed.y = angle * rotationSpeed;
		
			
				// check if looking at target
				if (shooters[0].CanShoot() && Mathf.Abs(angle) < 0.6f)
				{
					// All shooters fire together; only the first one's cooldown is checked.
					foreach (Shooter s in shooters)
					{
						s.Shoot();
					}
				}
			}
		}
		
		// Also just shoot sometimes
		if (shooters[0].CanShoot()  && Random.Range(0,10) == 0)
		{			
			// About one physics step in ten while reloaded, a ray is cast forward from 1 unit
			// above the bot, and all shooters fire if it hits layer 8.
			Vector3 dir = transform.TransformDirection(Vector3.forward);
			RaycastHit hit;
			if (Physics.Raycast(transform.position + new Vector3(0,1f,0),dir,out hit))
			{
				if (hit.collider.gameObject.layer == 8)
				{
					foreach (Shooter s in shooters)
					{
						s.Shoot();
					}
				}
			}
			
			
		}

		// handbrake
		if (rigidbody.velocity.magnitude > 10)
		{
			// The handbrake is released above 10 units/s and applied at or below it.
			GetComponent<VehiclePhysics>().input.handbrakeInput = false;
		}
		else
		{
			GetComponent<VehiclePhysics>().input.handbrakeInput = true;
		}


	}
	
	public void VehicleCollision(GameObject other)
	{
		DisableAgent();
		// After a collision the bot is lifted 0.75 units and left to physics until Update
		// re-enables navigation.
		transform.position += new Vector3(0,0.75f,0);
	}
	
	public void TankExplosion(GameObject other)
	{
		DisableAgent();
	}
	
	private void DisableAgent()
	{
		agent.enabled = false;
		// disabledTime starts the 2-second wait that Update checks before turning the agent back
		// on.
		disabledTime = Time.time;
	}
	
	void OnDrawGizmos()
	{
		// Editor gizmos colour the paths by state: green for roaming, yellow for chasing, red for
		// shooting. While shooting, a red line also joins the bot to its target.
		if (state == AIState.Roaming)
		{
			Gizmos.color = Color.green;
		}
		else if (state == AIState.GoToTarget)
		{
			Gizmos.color = Color.yellow;
		}
		else if (state == AIState.ShootTarget)
		{
			Gizmos.color = Color.red;
		}
		
		if (path != null)
		{
			for (int i = 0; i < path.corners.Length-1 ; i ++)
			{
				Gizmos.DrawLine(path.corners[i],path.corners[i+1]);
			}
		}
		
		if (agent && agent.hasPath)
		{
			for (int i = 0; i < agent.path.corners.Length-1 ; i ++)
			{
				Gizmos.DrawLine(agent.path.corners[i],agent.path.corners[i+1]);
			}
		}
		
		if (state == AIState.ShootTarget && target)
		{
			Gizmos.DrawLine(transform.position,target.transform.position);
		}
	}
}
