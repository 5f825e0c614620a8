using UnityEngine;

/// <summary>
/// The engine's part of the tank level "_8TankBattles": loads it, registers its assets (blank
/// placeholders for the missing art) and builds its objects as the scene holds them, then runs
/// the first frame and hands the camera and the name labels their targets, as the game does.
/// </summary>
public static class Level
{
	public static GameObject player, camera, water, sound;
	public static GameObject[] bots;
	public static PlayerNameTextFollow[] labels;

	public static void Load(int botCount = 3)
	{
		Application.LoadLevel("_8TankBattles");
		GameObject persistents = Prefab("Persistents");
		persistents.AddComponent<PlayerManager>();
		persistents.AddComponent<AudioManager>();
		persistents.AddComponent<EffectsManager>();
		persistents.AddComponent<Achievements>();
		foreach (string effect in new string[] { "TankShot", "Line", "BombExplosion", "VehicleCollision" })
			Prefab(effect);
		foreach (string clip in new string[] { "car-colission-01", "car-colission-02", "car-colission-03", "bomb-explode" })
			Resources.Register(clip, new AudioClip { name = clip });
		Resources.Register("Water4Example", new Material(Shader.Find("Water4")));

		GameObject ground = new GameObject("Ground");
		BoxCollider groundBox = ground.AddComponent<BoxCollider>();
		groundBox.center = new Vector3(0, -5, 0);
		groundBox.size = new Vector3(2000, 10, 2000);
		new GameObject("SpawnPersistents").AddComponent<SpawnPersistents>();

		GameObject managers = new GameObject("GameManager");
		managers.AddComponent<GameManager>();
		managers.AddComponent<EventManager>();
		managers.AddComponent<EventGUI>();
		managers.AddComponent<GameGUI>().fireCooldownLabel = managers.AddComponent<UILabel>();

		camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 10, -30);
		camera.AddComponent<Camera>();
		Child(camera, "Second Camera", Vector3.zero).AddComponent<Camera>();
		FollowCamera follow = camera.AddComponent<FollowCamera>();
		follow.script = camera.AddComponent<MonoBehaviour>();
		follow.script2 = camera.AddComponent<MonoBehaviour>();
		follow.script.enabled = follow.script2.enabled = false;
		follow.cameraEnvEffect = Prefab("CameraEnvEffect");
		camera.AddComponent<CameraControl>();

		player = Vehicle("Player", "Player", Vector3.zero);
		player.GetComponent<PhotonView>().owner = PhotonNetwork.player;
		bots = new GameObject[botCount];
		labels = new PlayerNameTextFollow[botCount];
		for (int i = 0; i < botCount; i++)
		{
			bots[i] = Vehicle("Bot " + i, "AI", new Vector3(60 * i - 60, 0, 80));
			bots[i].AddComponent<AIPlayer>();
			GameObject label = new GameObject("Name " + i);
			label.AddComponent<UILabel>();
			labels[i] = label.AddComponent<PlayerNameTextFollow>();
			labels[i].offset = new Vector3(0, 4, 0);
			labels[i].target = bots[i].transform;
		}

		water = new GameObject("Water");
		water.AddComponent<WaterPerformance>();
		GameObject surface = Child(water, "Surface", Vector3.zero);
		surface.AddComponent<WaterBase>();
		foreach (MonoBehaviour part in new MonoBehaviour[] { surface.AddComponent<GerstnerDisplace>(), surface.AddComponent<PlanarReflection>(), surface.AddComponent<SpecularLighting>() })
			part.enabled = false;
		Child(surface, "Tile 0", Vector3.zero).AddComponent<WaterTile>();
		Child(surface, "Tile 1", new Vector3(100, 0, 0)).AddComponent<WaterTile>();

		sound = new GameObject("Horn");
		sound.transform.position = new Vector3(0, 0, 150);
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SFXObject>().soundIs3D = true;

		Engine.RunFrame();
		FollowCamera.SP.SetTarget(player.transform);
		for (int i = 0; i < botCount; i++)
			labels[i].SetTarget(bots[i].transform, bots[i].GetComponent<AIPlayer>().player);
	}

	// A tank: a 4 x 2 x 6 box whose origin is its bottom, on layer 8, with four wheels, a model
	// with two hinge-jointed parts, boost and skid particles, two lights and a gun.
	static GameObject Vehicle(string name, string tag, Vector3 position)
	{
		GameObject v = new GameObject(name);
		v.tag = tag;
		v.layer = 8;
		v.transform.position = position;
		v.AddComponent<Rigidbody>();
		BoxCollider box = v.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 1, 0);
		box.size = new Vector3(4, 2, 6);
		PhotonView view = v.AddComponent<PhotonView>();
		v.AddComponent<VehiclePhysics>();
		foreach (Vector3 wheel in new Vector3[] { new Vector3(-2, 0.3f, 2), new Vector3(2, 0.3f, 2), new Vector3(-2, 0.3f, -2), new Vector3(2, 0.3f, -2) })
			Child(v, "Wheel", wheel).AddComponent<Wheel>();
		VehicleGraphics graphics = v.AddComponent<VehicleGraphics>();
		graphics.vehicleModel = Child(v, "Model", Vector3.zero).transform;
		graphics.vehicleModel.gameObject.AddComponent<Renderer>().material = new Material(Shader.Find("Bumped Specular"));
		for (int i = 0; i < 2; i++)
		{
			GameObject joint = Child(v, "Joint " + i, new Vector3(2 * i - 1, 2, -2));
			joint.AddComponent<HingeJoint>();
			Child(joint, "Part " + i, Vector3.zero);
		}
		graphics.boost = Child(v, "Boost", new Vector3(0, 1, -3));
		graphics.boost.AddComponent<ParticleEmitter>();
		graphics.boost.AddComponent<ParticleSystem>();
		graphics.skidding = Child(v, "Skid", Vector3.zero);
		graphics.skidding.AddComponent<ParticleEmitter>();
		graphics.light1 = Child(v, "Light 1", new Vector3(-1, 2, 0)).AddComponent<Light>();
		graphics.light2 = Child(v, "Light 2", new Vector3(1, 2, 0)).AddComponent<Light>();
		Child(v, "Gun", new Vector3(0, 1.5f, 3)).AddComponent<Shooter>().photonView = view;
		v.AddComponent<TankStatsModifier>();
		return v;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}

	static GameObject Prefab(string path)
	{
		GameObject prefab = new GameObject(path);
		Resources.Register(path, prefab);
		return prefab;
	}
}
