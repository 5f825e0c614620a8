/*
 * Runs the game's scripts inside the engine classes: each test calls Load to build the level for a
 * given platform and memory size, advances the simulation frame by frame with Run or
 * Engine.RunFrame, and then checks component fields, static singletons and players' custom
 * properties. Input and the singletons are static, so a test that holds keys releases them before
 * it ends. A value set on PlayerManager.SP before a second Load still holds afterwards.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time, each on a freshly loaded level.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Platform, memory size and seed must be set before Level.Load, because the level reads them
	/// while it builds: the water and low-end tests get different setups from them. The fixed seed
	/// makes every load draw the same random sequence.
	/// </summary>
	static void Load(RuntimePlatform platform = RuntimePlatform.LinuxPlayer, int memory = 4096)
	{
		Application.platform = platform;
		SystemInfo.systemMemorySize = memory;
		Random.seed = 1;
		Level.Load();
	}

	/// <summary>
	/// Counts one Engine.RunFrame per fixed step. The 0.001 slack stops float sums from adding a
	/// frame: with a 0.02 step, t after five frames may sit just under 0.1, but that is not below
	/// 0.099. So Run(0.1f) gives five frames and Run(0.02f) gives one.
	/// </summary>
	static void Run(float seconds)
	{
		for (float t = 0; t < seconds - 0.001f; t += Time.fixedDeltaTime)
			Engine.RunFrame();
	}

	/// <summary>
	/// Finds the field only on the object's runtime type, so a private field declared in a base
	/// class isn't found. A wrong name also returns null, and GetValue then throws
	/// NullReferenceException.
	/// </summary>
	static T Private<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	[Fact]
	public void BotRoamsChasesAndShoots()
	{
		Load();
		AIPlayer bot = Level.bots[0].GetComponent<AIPlayer>();
		Vector3 start = bot.transform.position;
		HashSet<AIState> states = new HashSet<AIState>();
		bool fired = false;
		for (int i = 0; i < 500; i++)
		{
			Engine.RunFrame();
			foreach (GameObject other in Level.bots)
				states.Add(Program.StateOf(other.GetComponent<AIPlayer>()));
			// A shot starts the reload, so CanShoot being false in any frame counts as firing.
			fired |= !bot.GetComponentInChildren<Shooter>().CanShoot();
		}
		Assert.StartsWith("[BOT] ", bot.player.name);
		Assert.True(Vector3.Distance(start, bot.transform.position) > 20);
		Assert.Equal(3, states.Count);
		Assert.True(fired);
		Assert.Equal(0f, bot.player.customProperties["totalwins"]);
		bot.kills = 2;
		// The game, not the test, copies kills into the custom properties, and the new count must
		// appear within one frame.
		Run(0.02f);
		Assert.Equal(2, bot.player.customProperties["kills"]);
	}

	[Fact]
	public void BotAgentRestsAfterAHitAndTheBotHoldsDuringTheScoreboard()
	{
		Load();
		GameObject go = Level.bots[2];
		AIPlayer bot = go.GetComponent<AIPlayer>();
		NavMeshAgent agent = go.GetComponent<NavMeshAgent>();
		Run(0.1f);
		Assert.True(go.GetComponent<VehiclePhysics>().input.handbrakeInput);
		go.SendMessage("TankExplosion", Level.player, SendMessageOptions.DontRequireReceiver);
		// Counting from the explosion, the agent must still be off at 1.9 s and back on by 2.1 s.
		Run(1.9f);
		Assert.False(agent.enabled);
		Run(0.2f);
		Assert.True(agent.enabled);

		// While the tank scoreboard shows, the score isn't pushed to the custom properties; one
		// frame after it closes, the 7 appears.
		EventGUI.SP.showingTankScoreboard = true;
		bot.score = 7;
		Run(0.1f);
		Assert.Equal(0f, bot.player.customProperties["score"]);
		EventGUI.SP.showingTankScoreboard = false;
		Run(0.02f);
		Assert.Equal(7f, bot.player.customProperties["score"]);

		Engine.DrawGizmos();
		Assert.Contains(Gizmos.lines, line => line.color.Equals(Color.green));
		go.transform.position = new Vector3(1200, 40, 0);
		bot.Reset();
		Assert.Equal(new Vector3(1000, 0, 0), go.transform.position);

		PhotonView view = go.GetPhotonView();
		// Destroy only queues the object, so the view leaves photonViewList after the next frame.
		Object.Destroy(go);
		Run(0.02f);
		Assert.DoesNotContain(view, PhotonNetwork.networkingPeer.photonViewList);
	}

	[Fact]
	public void FreeFlyCameraMovesAndTurnsWhileOn()
	{
		Load();
		CameraControl control = CameraControl.SP;
		Assert.False(control.enabled);
		Assert.True(Screen.showCursor);
		FollowCamera.SP.enabled = false;
		control.enabled = true;
		Assert.False(Screen.showCursor);
		Assert.True(Screen.lockCursor);
		Vector3 start = control.transform.position;
		Input.SetKey(KeyCode.Keypad8, true);
		Input.SetAxis("Mouse Y", 100);
		// Over one second, Keypad8 must carry the camera 30 units while the mouse pitches it to a
		// local x angle of 270; adding KeypadPlus raises the speed to about 35.
		Run(1);
		Assert.Equal(30, Vector3.Distance(start, control.transform.position), 2);
		Assert.Equal(270, control.transform.localEulerAngles.x, 2);
		Input.SetKey(KeyCode.KeypadPlus, true);
		start = control.transform.position;
		Run(1);
		Assert.Equal(35, Vector3.Distance(start, control.transform.position), 0);
		// Input is static, so keys and the axis are released here; otherwise they would carry into
		// later tests.
		Input.SetKey(KeyCode.Keypad8, false);
		Input.SetKey(KeyCode.KeypadPlus, false);
		Input.SetAxis("Mouse Y", 0);
		control.enabled = false;
		Assert.True(Screen.showCursor);
	}

	[Fact]
	public void ChaseCameraSitsBehindThePlayerAndWidensWithSpeed()
	{
		Load();
		Assert.True(FollowCamera.SP.script.enabled && FollowCamera.SP.script2.enabled);
		Assert.Equal(new Vector3(0, 6, 12), Level.camera.transform.GetChild(1).localPosition);
		Level.player.GetComponent<VehiclePhysics>().input.thrustInput = 0.5f;
		Run(4);
		Transform player = Level.player.transform;
		// A dot product below -1 with the player's forward puts the camera more than one unit
		// behind the player.
		Assert.True(Vector3.Dot(Level.camera.transform.position - player.position, player.forward) < -1);
		Assert.True(Camera.main.fieldOfView > 61);
	}

	[Fact]
	public void NameLabelFollowsItsTargetAndShowsTheMark()
	{
		Load();
		UILabel label = Level.labels[1].GetComponent<UILabel>();
		PhotonPlayer botPlayer = Level.bots[1].GetComponent<AIPlayer>().player;
		Run(0.1f);
		Assert.True(label.enabled);
		float near = label.alpha;
		EventManager.SP.markPlayerAsYellow = botPlayer;
		Run(0.02f);
		Assert.Equal("[ff4500]" + botPlayer.name, label.text);
		EventManager.SP.markPlayerAsYellow = null;
		Run(0.02f);
		Assert.Equal(botPlayer.name, label.text);

		Level.bots[1].transform.position = Level.camera.transform.position + Level.camera.transform.forward * 400;
		Run(0.02f);
		Assert.InRange(label.alpha, 0.01f, near - 0.3f);
		Level.bots[1].transform.position = Level.camera.transform.position - Level.camera.transform.forward * 40;
		Run(0.02f);
		Assert.False(label.enabled);

		Object.Destroy(Level.bots[1]);
		Run(0.04f);
		// The test uses == rather than Assert.Null, because only Object's operator treats a
		// destroyed object as null. The label must be gone two frames after its target.
		Assert.True(Level.labels[1] == null);
	}

	[Fact]
	public void SoundWaitsForThePlayerInfoAndFollowsTheSfxOption()
	{
		// The first Load creates PlayerManager.SP so its flag can be cleared. The object survives
		// the second Load, so the sound starts with no player info.
		Load();
		PlayerManager.SP.hasLoadedInfo = false;
		Load();
		AudioSource audio = Level.sound.GetComponent<AudioSource>();
		Run(1);
		Assert.False(audio.isPlaying);
		PlayerManager.SP.hasLoadedInfo = true;
		Run(0.5f);
		Assert.True(audio.isPlaying && !audio.mute);
		PlayerManager.SP.enableSFX = false;
		Run(0.5f);
		Assert.True(audio.mute);
		PlayerManager.SP.enableSFX = true;
		Level.sound.transform.position = new Vector3(0, 0, 900);
		Run(0.5f);
		Assert.True(audio.mute);
	}

	[Fact]
	public void GunReloadsAndItsShotHitsThroughVehicleGraphics()
	{
		Load();
		Shooter gun = Level.player.GetComponentInChildren<Shooter>();
		int shots = PlayerManager.SP.totalShots, hits = PlayerManager.SP.totalHits;
		float hitZ = Level.bots[1].transform.position.z - 3;
		Assert.True(gun.Shoot());
		Assert.False(gun.Shoot());
		Assert.Equal(Level.player, Level.bots[1].GetComponent<VehicleGraphics>().lastHitBy);
		Assert.Equal(shots + 1, PlayerManager.SP.totalShots);
		Assert.Equal(hits + 1, PlayerManager.SP.totalHits);

		GameObject line = Private<GameObject>(gun, "line");
		float z = line.transform.position.z;
		Run(0.02f);
		Assert.Equal(z + 25, line.transform.position.z, 3);
		Run(0.1f);
		Assert.Equal(hitZ, line.transform.position.z, 2);
		Assert.StartsWith("RELOAD", GameGUI.SP.fireCooldownLabel.text);
		// The shot came at time zero. The gun is still reloading at 1.92 s and ready at 2.02 s;
		// the fast-fire powerup then halves this to a reload time of 1.
		Run(1.8f);
		Assert.False(gun.CanShoot());
		Run(0.1f);
		Assert.True(gun.CanShoot());

		gun.fastFirePowerupTime = 5;
		Run(0.02f);
		Assert.Equal(1, gun.reloadTime);
		Assert.Equal("READY x2", GameGUI.SP.fireCooldownLabel.text);
	}

	[Fact]
	public void PersistentsAreSpawnedOnceAndKept()
	{
		Load();
		Load();
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name.StartsWith("Persistents"));
		Assert.Equal("Persistents_8TankBattles", PlayerManager.SP.gameObject.name);
	}

	[Fact]
	public void VehicleModelTiltsAndItsJointedPartsFollow()
	{
		Load();
		VehicleGraphics graphics = Level.player.GetComponent<VehicleGraphics>();
		Level.player.GetComponent<VehiclePhysics>().input.thrustInput = 1;
		Level.player.GetComponent<VehiclePhysics>().input.boostInput = true;
		graphics.toggleLights = true;
		Run(0.5f);
		Assert.InRange(Quaternion.Angle(graphics.vehicleModel.localRotation, Quaternion.identity), 0.5f, 10);
		foreach (HingeJoint joint in Level.player.GetComponentsInChildren<HingeJoint>())
			Assert.Equal(0, Vector3.Distance(graphics.vehicleModel.TransformPoint(joint.transform.localPosition), joint.transform.GetChild(0).position), 3);
		Assert.True(graphics.boost.GetComponent<ParticleEmitter>().emit && graphics.boost.GetComponent<ParticleSystem>().isPlaying);
		Assert.NotEqual(graphics.light1.enabled, graphics.light2.enabled);
	}

	[Fact]
	public void CrashesAndExplosionsMarkWhoHit()
	{
		Load();
		GameObject bot = Level.bots[1];
		VehicleGraphics botGraphics = bot.GetComponent<VehicleGraphics>(), playerGraphics = Level.player.GetComponent<VehicleGraphics>();
		int crashes = PlayerManager.SP.totalCrashes, hits = PlayerManager.SP.totalHits;
		bot.transform.position = new Vector3(0, 0, 5);
		Run(0.02f);
		Assert.Equal(crashes + 1, PlayerManager.SP.totalCrashes);
		Assert.Equal(bot, playerGraphics.lastHitBy);
		Assert.False(bot.GetComponent<NavMeshAgent>().enabled);
		bot.transform.position = new Vector3(0, 0, 100);
		Run(5.1f);
		Assert.Null(playerGraphics.lastHitBy);

		// An explosion at the bot with radius 20 and force 600 marks the player as its hitter and
		// counts as a long shot but not an air shot. It must lift the bot and unlock SHOT_PLAYER.
		playerGraphics.TriggerExplosion(bot.transform.position, 20, 600, Level.player);
		Assert.Equal(Level.player, botGraphics.lastHitBy);
		Assert.True(botGraphics.lastHitLongShot && !botGraphics.lastHitAirShot);
		Assert.True(bot.rigidbody.velocity.y > 0);
		Assert.Contains(Achievement.SHOT_PLAYER, Achievements.SP.unlocked);
		Assert.Equal(hits + 1, PlayerManager.SP.totalHits);
		botGraphics.Reset();
		Assert.True(botGraphics.lastHitBy == null && !botGraphics.lastHitLongShot);
	}

	[Fact]
	public void WaterQualityFollowsThePlatform()
	{
		Load();
		WaterBase water = Level.water.GetComponentInChildren<WaterBase>();
		Assert.Equal(WaterQuality.High, water.waterQuality);
		Assert.True(water.edgeBlend && water.sharedMaterial != null && Level.water.GetComponentInChildren<GerstnerDisplace>().enabled);
		// Android drops the water to Medium quality with no Gerstner waves. With only 512 memory,
		// WaterBase and PlanarReflection are gone and every WaterTile is disabled.
		Load(RuntimePlatform.Android);
		Assert.Equal(WaterQuality.Medium, Level.water.GetComponentInChildren<WaterBase>().waterQuality);
		Assert.False(Level.water.GetComponentInChildren<GerstnerDisplace>().enabled);
		Load(RuntimePlatform.Android, 512);
		Assert.Null(Level.water.GetComponentInChildren<WaterBase>());
		Assert.Null(Level.water.GetComponentInChildren<PlanarReflection>());
		Assert.All(Level.water.GetComponentsInChildren<WaterTile>(), tile => Assert.False(tile.enabled));
	}

	[Fact]
	public void LowEndAndMobileDevicesSkipCostlyEffects()
	{
		Load(RuntimePlatform.Android, 512);
		Assert.False(Level.sound.GetComponent<SFXObject>().enabled);
		Assert.True(Level.sound.GetComponent<AudioSource>().mute);
		Assert.Equal("Diffuse", Level.player.GetComponentInChildren<Renderer>().material.shader.name);
		Load(RuntimePlatform.Android);
		Assert.False(FollowCamera.SP.script.enabled);
		Assert.Equal(2, Level.camera.GetComponentsInChildren<Transform>().Length);
		Level.player.GetComponent<VehiclePhysics>().input.thrustInput = 1;
		Run(4);
		Assert.Equal(60, Camera.main.fieldOfView);
	}

	[Fact]
	public void IsLocalPlayerCountsBotsOnlyWhenAsked()
	{
		Load();
		PhotonView bot = Level.bots[0].GetPhotonView(), player = Level.player.GetPhotonView();
		Assert.False(GameUtils.IsLocalPlayer(null, true));
		Assert.False(GameUtils.IsLocalPlayer(bot, false));
		Assert.True(GameUtils.IsLocalPlayer(bot, true));
		Assert.True(GameUtils.IsLocalPlayer(player, false));
		player.owner = new PhotonPlayer(false, 2, "Remote");
		Assert.False(GameUtils.IsLocalPlayer(player, true));
	}

	[Fact]
	public void SkiddingStartsAboveOneSidewaysSpeedAndStopsBelowALowerOneOnceSettled()
	{
		Load();
		VehiclePhysics physics = Level.player.GetComponent<VehiclePhysics>();
		// Sideways speed 14 doesn't start a skid but 20 does. Once the tank is skidding, 10 and
		// then one frame at 3 keep the skid going, and only a second frame at 3 ends it.
		physics.rigidbody.velocity = Vector3.right * 14;
		Run(0.02f);
		Assert.False(physics.chassis.skidding);
		physics.rigidbody.velocity = Vector3.right * 20;
		Run(0.02f);
		Assert.True(physics.chassis.skidding);
		physics.rigidbody.velocity = Vector3.right * 10;
		Run(0.02f);
		Assert.True(physics.chassis.skidding);
		physics.rigidbody.velocity = Vector3.right * 3;
		Run(0.02f);
		Assert.True(physics.chassis.skidding);
		Run(0.02f);
		Assert.False(physics.chassis.skidding);
	}

	[Fact]
	public void StartRunsTheLevelAndPrintsEachSecond()
	{
		Application.platform = RuntimePlatform.LinuxPlayer;
		System.IO.StringWriter output = new System.IO.StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		// Main runs without Load. The test captures its console output and restores the console
		// before checking it: 31 lines, the first naming the water quality.
		System.Console.SetOut(output);
		Program.Main(new string[0]);
		System.Console.SetOut(console);
		string[] lines = output.ToString().Trim().Split('\n');
		Assert.Equal(31, lines.Length);
		Assert.Contains("water quality High", lines[0]);
		Assert.Contains("ShootTarget", output.ToString());
	}
}
