/*
 * Cannon with a reload timer that halves while fastFirePowerupTime is positive. Shoot spawns a
 * muzzle effect and a tracer, then raycasts forward from the vehicle root. On a hit, the vehicle's
 * owner triggers an explosion through VehicleGraphics. FixedUpdate moves the tracer forward until
 * its distance is used up.
 */
using UnityEngine;

public class Shooter : MonoBehaviour
{
	private float timeLeftTillShoot = 0;
	public float reloadTime;
	[HideInInspector]
	public float originalReloadTime = 2f;
	[HideInInspector]
	public float firepower = 600f;
	
	[HideInInspector]
	public float fastFirePowerupTime = 0;
	
	
	private float radius = 20f;
	private GameObject line;
	private Vector3 linedir = Vector3.zero;
	private float lineDistLeft = 0;
	public PhotonView photonView;
	
	private bool local = false;
	
	
	void Start()
	{
		reloadTime = originalReloadTime;
		// Only a locally owned vehicle in the _8TankBattles level drives the cooldown GUI.
		local = Application.loadedLevelName == "_8TankBattles" && 
								photonView != null && GameUtils.IsLocalPlayer(photonView, false);
	}
	

	void Update()
	{
		timeLeftTillShoot -= Time.deltaTime;
		fastFirePowerupTime -= Time.deltaTime;
		
		bool isPoweredUp = fastFirePowerupTime >= 0;
		if (isPoweredUp)
		{
			reloadTime = originalReloadTime * 0.5f;
		}
		else
		{
			reloadTime = originalReloadTime;
		}

		if (local)
		{
			// Passes the remaining fraction, e.g. 1 s left of a 2 s reload gives 0.5; it goes
			// below 0 once reloaded.
			GameGUI.SP.SetFirecooldown((timeLeftTillShoot / reloadTime),isPoweredUp);
		}
	}
	
	
	void FixedUpdate()
	{
		if (line && lineDistLeft >= 0)
		{
			// The tracer moves 25 units per step, with the last step trimmed to what is left: 60
			// gives 25, 25, 10.
			float step = 25f;
			if (lineDistLeft < step)
				step = lineDistLeft;
			
			line.transform.position += linedir * step;			
			lineDistLeft -= step;
		}
	}
	
	
	public bool CanShoot()
	{
		return timeLeftTillShoot <= 0;
	}
	
	public bool Shoot()
	{
		if (CanShoot())
		{		
			GameObject shootEffect = EffectsManager.SP.SpawnEffect("TankShot",transform.position);
			shootEffect.transform.parent = transform;
			shootEffect.transform.localRotation = Quaternion.Euler(0, 90, 0);
			
			Vector3 start = transform.root.position + transform.root.up * 1f;
			Vector3 dir = transform.root.forward;
			
			
			// Raycast to check for collisions at the point of the shot
			PhotonView vehiclephoton = transform.root.GetComponent<PhotonView>();
			
		
			// The tracer starts 3 units ahead plus 0.3 s of travel at the vehicle's speed, e.g. 9
			// units at 20 units/s.
			float lineStartDistance = 3f + transform.root.rigidbody.velocity.magnitude * 0.3f;
			Vector3 end = transform.position + dir * lineStartDistance;
		
			line = EffectsManager.SP.SpawnEffect("Line",end);
			linedir = dir;
			lineDistLeft = 550f;

			RaycastHit hit;
			if (Physics.Raycast(start, dir, out hit))
			{
				// The explosion point is 2 units back along this shooter's forward, and the tracer
				// is cut to end at the hit.
				Vector3 impactPos = hit.point - transform.forward * 2;
				float dist = Vector3.Magnitude(hit.point - end);
				if (dist < lineDistLeft)
				{
					lineDistLeft = dist;
				}

				// The explosion is triggered only where IsLocalPlayer(…, true) holds for the
				// vehicle's PhotonView.
				if (vehiclephoton && GameUtils.IsLocalPlayer(vehiclephoton, true))
				{
					transform.root.GetComponent<VehicleGraphics>().TriggerExplosion(impactPos,radius,firepower,transform.root.gameObject);
				}
				
				if (GameUtils.IsLocalPlayer(vehiclephoton,false) && GameUtils.IsInTankMode())
					PlayerManager.SP.totalShots += 1;
			}

			
			// The reload starts whether or not the ray hit anything.
			timeLeftTillShoot = reloadTime;
			
			return true;
		}
		else
			return false;
	}

}
