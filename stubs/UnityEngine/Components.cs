// Stand-in for the Unity engine (UnityEngine): camera, light, sound, particles, joints, renderers
// and gizmos. Nothing is drawn or heard; each keeps the state that the game sets and reads.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		// The camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
					if (go.GetComponent<Camera>() != null)
						return go.GetComponent<Camera>();
				return null;
			}
		}

		// A perspective projection: x and y run 0..1 across the view, z is the depth in front of
		// the camera (negative behind it).
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = 2 * p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float w = h * Screen.width / Screen.height;
			return new Vector3(0.5f + p.x / w, 0.5f + p.y / h, p.z);
		}
	}

	public class Light : Behaviour { }

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
		public float minEmission, maxEmission;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class HingeJoint : Component { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	// Lines drawn by the gizmo pass are kept, with their colours, so they can be read.
	public static class Gizmos
	{
		public struct Line
		{
			public Color color;
			public Vector3 from, to;
		}

		public static Color color;
		public static List<Line> lines = new List<Line>();

		public static void DrawLine(Vector3 from, Vector3 to) { lines.Add(new Line { color = color, from = from, to = to }); }
	}
}
