// Stand-in for the Unity engine (UnityEngine): navigation. The walkable surface is the top of the
// static boxes on layer 0; an agent walks a straight path at its speed and stops at its stopping
// distance. Paths are found at once, so none is ever pending.
namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
	}

	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			bool found = false;
			foreach (BoxCollider box in Engine.All<BoxCollider>())
				if (box.rigidbody == null && box.gameObject.layer == 0)
				{
					Vector3 min = box.min, max = box.max;
					Vector3 p = new Vector3(Mathf.Clamp(sourcePosition.x, min.x, max.x), max.y, Mathf.Clamp(sourcePosition.z, min.z, max.z));
					float dist = Vector3.Distance(p, sourcePosition);
					if (dist <= maxDistance)
					{
						maxDistance = dist;
						hit.position = p;
						found = true;
					}
				}
			return found;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, acceleration = 8, angularSpeed = 120, stoppingDistance, radius = 0.5f, height = 2, baseOffset;
		public Vector3 velocity = Vector3.zero;
		public NavMeshPath path = new NavMeshPath();

		public bool hasPath { get { return path.corners.Length > 0; } }
		public bool pathPending { get { return false; } }
		public float remainingDistance { get { return hasPath ? Flat(Destination - transform.position).magnitude : 0; } }
		Vector3 Destination { get { return path.corners[path.corners.Length - 1]; } }

		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

		public bool SetDestination(Vector3 target)
		{
			NavMeshHit hit;
			if (!NavMesh.SamplePosition(target, out hit, Mathf.Infinity, -1))
				return false;
			path.corners = new Vector3[] { transform.position, hit.position };
			return true;
		}

		// The point maxDistance along the path; true when the path ends before it.
		public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit)
		{
			Vector3 dif = Destination - transform.position;
			float length = dif.magnitude;
			hit = new NavMeshHit();
			hit.position = length <= maxDistance ? Destination : transform.position + dif / length * maxDistance;
			return length <= maxDistance;
		}

		internal void Walk(float dt)
		{
			if (!hasPath)
				return;
			Vector3 to = Flat(Destination - transform.position);
			float dist = to.magnitude;
			velocity = dist > stoppingDistance ? Vector3.MoveTowards(velocity, to / dist * speed, acceleration * dt) : Vector3.zero;
			transform.position += velocity * dt;
			if (velocity.magnitude > 0.01f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(velocity), angularSpeed * dt);
			path.corners[0] = transform.position;
		}
	}
}
