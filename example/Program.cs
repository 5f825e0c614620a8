using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: loads the tank level and runs it for 30 simulated seconds while the player drives
/// and fires, as the controls would, printing a line a second. --mobile and --lowend play the
/// game on an Android device, a low-end one with the second.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		foreach (string arg in args)
		{
			if (arg == "--mobile" || arg == "--lowend")
				Application.platform = RuntimePlatform.Android;
			if (arg == "--lowend")
				SystemInfo.systemMemorySize = 512;
		}
		Random.seed = 7;
		Level.Load();
		WaterBase water = Level.water.GetComponentInChildren<WaterBase>();
		System.Console.WriteLine("platform " + Application.platform + ", water quality " + (water ? water.waterQuality.ToString() : "none"));
		VehicleInput input = Level.player.GetComponent<VehiclePhysics>().input;
		Shooter gun = Level.player.GetComponentInChildren<Shooter>();
		for (int frame = 1; frame <= 1500; frame++)
		{
			input.thrustInput = 0.4f;
			input.steeringInput = Mathf.Sin(Time.time * 0.5f);
			input.boostInput = Time.time % 10 > 8;
			if (gun.CanShoot())
				gun.Shoot();
			Engine.RunFrame();
			if (frame % 50 == 0)
				Print();
		}
	}

	static void Print()
	{
		string line = string.Format("{0,4:F0}s player {1} speed {2:F0}", Time.time, Level.player.transform.position, Level.player.rigidbody.velocity.magnitude);
		foreach (GameObject bot in Level.bots)
			line += " | " + bot.GetComponent<AIPlayer>().player.name + " " + StateOf(bot.GetComponent<AIPlayer>()) + " " + bot.transform.position;
		PlayerManager stats = PlayerManager.SP;
		line += string.Format(" | shots {0} hits {1} crashes {2} | camera {3:F0} from player, fov {4:F0} | label alpha {5:F2} | {6}", stats.totalShots, stats.totalHits,
			stats.totalCrashes, Vector3.Distance(Level.camera.transform.position, Level.player.transform.position), Camera.main.fieldOfView, Level.labels[0] ? Level.labels[0].GetComponent<UILabel>().alpha : 0, GameGUI.SP.fireCooldownLabel.text);
		System.Console.WriteLine(line);
	}

	// Reads a bot's private state, as the editor's debug inspector shows it.
	public static AIState StateOf(AIPlayer bot)
	{
		return (AIState)typeof(AIPlayer).GetField("state", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bot);
	}
}
