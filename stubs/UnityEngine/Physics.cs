// Stand-in for the Unity engine (UnityEngine): plain physics with axis-aligned box colliders.
// Bodies move by their velocity (no gravity of the engine's: the vehicles apply their own) and
// rest on static boxes; two bodies that start touching both get OnCollisionEnter.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }
	}

	public enum ForceMode { Acceleration }

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;

		// The push falls off linearly to nothing at the radius, from a point upwardsModifier
		// below the explosion; as an acceleration it acts for one physics step.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 dif = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
			float dist = Vector3.Distance(transform.position, explosionPosition);
			if (dist < explosionRadius)
				velocity += dif.normalized * explosionForce * (1 - dist / explosionRadius) * Time.fixedDeltaTime;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	// The normal points from the other body to this one and relativeVelocity is the other's
	// velocity less this one's, so their dot product is the closing speed.
	public class Collision
	{
		public GameObject gameObject;
		public Transform transform;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		static HashSet<long> touching = new HashSet<long>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, Mathf.Infinity); }

		// The nearest box along the ray; a box that holds the ray's origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			hitInfo.distance = distance;
			Vector3 d = direction.normalized;
			foreach (BoxCollider box in Engine.All<BoxCollider>())
			{
				Vector3 min = box.min, max = box.max;
				if (Overlap(origin, origin, min, max))
					continue;
				float near = 0, far = hitInfo.distance;
				if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far)
					&& Slab(origin.z, d.z, min.z, max.z, ref near, ref far) && (hitInfo.collider == null || near < hitInfo.distance))
				{
					hitInfo.collider = box;
					hitInfo.distance = near;
					hitInfo.point = origin + d * near;
				}
			}
			return hitInfo.collider != null;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Mathf.Abs(d) < 1e-7f)
				return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Mathf.Max(near, Mathf.Min(t1, t2));
			far = Mathf.Min(far, Mathf.Max(t1, t2));
			return near <= far;
		}

		static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
		{
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		internal static void Step(float dt)
		{
			foreach (NavMeshAgent agent in Engine.All<NavMeshAgent>())
				if (agent.enabled)
					agent.Walk(dt);
			List<BoxCollider> boxes = Engine.All<BoxCollider>();
			List<BoxCollider> bodies = boxes.FindAll(b => b.rigidbody != null);
			foreach (BoxCollider body in bodies)
			{
				Rigidbody rb = body.rigidbody;
				body.transform.position += rb.velocity * dt;
				foreach (BoxCollider ground in boxes)
				{
					float top = ground.max.y, bottom = body.min.y;
					if (ground.rigidbody == null && Overlap(body.min, body.max, ground.min, ground.max) && bottom < top
						&& body.transform.position.y + body.center.y >= ground.transform.position.y + ground.center.y)
					{
						body.transform.position += Vector3.up * (top - bottom);
						if (rb.velocity.y < 0)
							rb.velocity.y = 0;
					}
				}
			}
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < bodies.Count; i++)
				for (int j = i + 1; j < bodies.Count; j++)
				{
					BoxCollider a = bodies[i], b = bodies[j];
					long key = ((long)a.id << 32) | (uint)b.id;
					if (!Overlap(a.min, a.max, b.min, b.max))
						continue;
					now.Add(key);
					if (!touching.Contains(key))
					{
						Vector3 point = (a.transform.position + a.center + b.transform.position + b.center) * 0.5f;
						a.gameObject.SendMessage("OnCollisionEnter", Hit(a, b, point), SendMessageOptions.DontRequireReceiver);
						b.gameObject.SendMessage("OnCollisionEnter", Hit(b, a, point), SendMessageOptions.DontRequireReceiver);
					}
				}
			touching = now;
		}

		static Collision Hit(BoxCollider self, BoxCollider other, Vector3 point)
		{
			Collision c = new Collision();
			c.gameObject = other.gameObject;
			c.transform = other.transform;
			c.relativeVelocity = other.rigidbody.velocity - self.rigidbody.velocity;
			c.contacts = new ContactPoint[] { new ContactPoint { point = point, normal = (self.transform.position - other.transform.position).normalized } };
			return c;
		}
	}
}
