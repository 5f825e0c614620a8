// Stand-in for the Unity engine (UnityEngine), which can't be had outside Unity: objects, game
// objects, components and transforms, written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed;
		public string name;

		public int GetInstanceID() { return id; }

		// As in Unity, a destroyed object compares equal to null.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		/// <summary>
		/// Only a GameObject is accepted here, and passing a component throws InvalidCastException.
		/// Unity also takes a component and keeps that component's whole game object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

		/// <summary>
		/// Both Instantiate overloads accept only a GameObject, so cloning a component throws
		/// InvalidCastException here. Unity clones the component's game object and returns the
		/// copied component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = (GameObject)Instantiate(original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		// Clones a game object with its components and children; references inside the copied
		// hierarchy are pointed at the copies, as Unity does.
		public static Object Instantiate(Object original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = ((GameObject)original).Clone(map);
			foreach (Object c in map.Values)
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object v = f.GetValue(c) as Object;
						if (!ReferenceEquals(v, null) && map.ContainsKey(v))
							f.SetValue(c, map[v]);
					}
			copy.transform.parentTransform = null;
			return copy;
		}

		internal Object Copy(Dictionary<Object, Object> map)
		{
			Object c = (Object)MemberwiseClone();
			c.id = ++lastId;
			map[this] = c;
			return c;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public Transform transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T)
					return c as T;
			return null;
		}

		public T[] GetComponents<T>() where T : class { return components.FindAll(c => c is T).ConvertAll(c => c as T).ToArray(); }

		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : class { return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => c as T); }

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = components.FindAll(type.IsInstanceOfType);
			foreach (Transform child in transform.children)
				found.AddRange(child.gameObject.GetComponentsInChildren(type));
			return found.ToArray();
		}

		// Calls the method of that name on each of the object's behaviours, enabled or not.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour)
					received |= Engine.Call(c, methodName, value);
			// When no behaviour has the method, this stub throws. Unity logs an error instead.
			if (!received && options == SendMessageOptions.RequireReceiver)
				throw new InvalidOperationException("SendMessage " + methodName + " has no receiver");
		}

		/// <summary>
		/// Any tag string is accepted here and may simply match nothing. Unity throws when the tag
		/// isn't defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.FindAll(go => go.tag == tag).ToArray(); }

		internal GameObject Clone(Dictionary<Object, Object> map)
		{
			GameObject copy = (GameObject)Copy(map);
			copy.kept = false;
			copy.components = new List<Component>();
			foreach (Component c in components)
			{
				Component k = (Component)c.Copy(map);
				k.awoken = k.started = false;
				copy.components.Add(k);
			}
			copy.transform = (Transform)map[transform];
			copy.transform.children = new List<Transform>();
			foreach (Transform child in transform.children)
				copy.transform.children.Add(child.gameObject.Clone(map).transform);
			Engine.objects.Add(copy);
			return copy;
		}

		// A prefab or other asset is kept out of the scene: it gets no messages and isn't found.
		internal void MakeAsset()
		{
			Engine.objects.Remove(this);
			foreach (Transform child in transform.children)
				child.gameObject.MakeAsset();
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (awoken && !destroyed)
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, next = Time.time + time, rate = repeatRate });
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world position and rotation, as Unity does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild(int index) { return children[index]; }

		Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set
			{
				if (parentTransform == null)
				{
					localPosition = value;
					return;
				}
				Vector3 s = parentTransform.lossyScale;
				Vector3 p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

		// Only rotation in the transform's own space is called for.
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		/// <summary>
		/// The Space argument is ignored, so Space.World still rotates about the local axes, unlike
		/// Unity.
		/// </summary>
		public void Rotate(Vector3 eulerAngles, Space relativeTo) { Rotate(eulerAngles); }
	}
}
