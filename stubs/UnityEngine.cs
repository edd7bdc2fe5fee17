// Stand-in for the Unity engine, which does not run here: the members that the game scripts and the start call,
// and the engine's part that a scene and the player loop do (Engine), kept plain. Nothing is rendered or animated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}
	public class Object
	{
		public string name;
		/// <summary>
		/// Only a null reference is false here; in Unity a destroyed object is false as well.
		/// </summary>
		public static implicit operator bool(Object obj) => obj != null;
		public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() => Engine.objects.SelectMany(o => o.components).OfType<T>().ToArray();
	}
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		// As the engine's loader does, fills each null serializable class field, then wakes the component.
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (field.GetValue(component) == null && field.FieldType.IsDefined(typeof(SerializableAttribute), false) && field.FieldType.GetConstructor(Type.EmptyTypes) != null)
					field.SetValue(component, Activator.CreateInstance(field.FieldType));
			component.Send("Awake");
			if (component is Behaviour { enabled: true })
				component.Send("OnEnable");
			return component;
		}
		public void SendMessageUpwards(string methodName, object value)
		{
			for (Transform t = transform; t != null; t = t.parent)
				foreach (Component component in t.gameObject.components.ToArray())
					component.Send(methodName, value);
		}
	}
	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		internal void Send(string message, params object[] args) =>
			GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(this, args);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<T>() is T found)
					return found;
			return default;
		}
		/// <summary>
		/// includeInactive is ignored, as nothing here can be inactive; Unity skips inactive
		/// children unless it is true.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive) => transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
	}
	public class Transform : Component
	{
		private Transform m_Parent;
		private readonly List<Transform> m_Children = new List<Transform>();
		public Vector3 localPosition;
		/// <summary>
		/// A plain field with no rotation behind it: a child does not turn with its parent, and
		/// right ignores forward's y, unlike Unity, where both follow the rotation.
		/// </summary>
		public Vector3 forward = Vector3.forward;
		public Vector3 right => new Vector3(forward.z, 0, -forward.x);
		public Vector3 position
		{
			// Adds the parents' positions only, with no rotation or scale, unlike Unity.
			get => m_Parent == null ? localPosition : m_Parent.position + localPosition;
			set => localPosition = m_Parent == null ? value : value - m_Parent.position;
		}
		public Transform parent
		{
			get => m_Parent;
			set
			{
				m_Parent?.m_Children.Remove(this);
				m_Parent = value;
				// A null parent throws here, while Unity takes null as moving the transform to the
				// root.
				value.m_Children.Add(this);
			}
		}
		internal IEnumerable<Transform> Tree() => m_Children.SelectMany(c => c.Tree()).Prepend(this);
	}
	public class Behaviour : Component
	{
		private bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Send(value ? "OnEnable" : "OnDisable");
			}
		}
	}
	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public static void print(object message) => Console.WriteLine(message);
	}
	public class Camera : Behaviour
	{
		public static Camera main => FindObjectOfType<Camera>();
	}
	public enum HumanBodyBones { Hips, LeftHand, RightHand }
	public class Animator : Behaviour
	{
		// Finds the child named after the bone.
		public Transform GetBoneTransform(HumanBodyBones humanBoneId) => transform.Tree().FirstOrDefault(t => t.gameObject.name == humanBoneId.ToString());
		// No animation runs here, so a trigger starts nothing.
		public void SetTrigger(string name) { }
	}
	public class Collider : Component
	{
		public bool enabled = true;
		// The collider is a sphere of this radius around its transform.
		public float radius = 0.5f;
	}
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		// A plain physics step: gravity, motion, and a floor at y = 0 that stops a body landing on it.
		internal void Step()
		{
			if (useGravity)
				velocity.y -= 9.81f * Time.deltaTime;
			Vector3 next = position + velocity * Time.deltaTime;
			if (next.y < 0)
			{
				next.y = 0;
				velocity = Vector3.zero;
			}
			position = next;
		}
	}
	public class CharacterJoint : Component
	{
		public bool autoConfigureConnectedAnchor = true;
	}
	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) => Console.WriteLine($"[AudioSource] plays {clip?.name}");
	}
	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius) =>
			Object.FindObjectsOfType<Collider>().Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= c.radius + radius).ToArray();
	}
	public static class Debug
	{
		public static void LogWarning(object message, Object context) => Console.WriteLine(message);
	}
	public enum KeyCode { C }
	// The axes, buttons and keys of the current frame, set by the start.
	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> buttons = new HashSet<string>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName);
		public static bool GetKey(KeyCode key) => keys.Contains(key);
	}
	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 s every frame, where Unity's Update sees the real frame time.
		/// </summary>
		public static float deltaTime => 0.02f;
	}
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The argument is dropped and nothing is added, whereas Unity adds the required component.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}
	// The scene and the player loop.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		// Unloads the scene: every behaviour is disabled and every object is gone.
		public static void Clear()
		{
			foreach (Behaviour behaviour in Object.FindObjectsOfType<Behaviour>())
				behaviour.enabled = false;
			objects.Clear();
		}
		/// <summary>
		/// Exactly one FixedUpdate and one physics step per frame; Unity may run none or several.
		/// </summary>
		public static void Frame()
		{
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in behaviours)
				if (behaviour.enabled && !behaviour.started)
				{
					behaviour.started = true;
					behaviour.Send("Start");
				}
			Run(behaviours, "FixedUpdate");
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
				if (!body.isKinematic)
					body.Step();
			Run(behaviours, "Update");
			Run(behaviours, "LateUpdate");
		}
		private static void Run(MonoBehaviour[] behaviours, string message)
		{
			foreach (MonoBehaviour behaviour in behaviours)
				if (behaviour.enabled)
					behaviour.Send(message);
		}
	}
}
namespace UnityEngine.Events
{
	[Serializable]
	public class UnityEvent
	{
		private Action m_Calls;
		public void AddListener(Action call) => m_Calls += call;
		public void RemoveListener(Action call) => m_Calls -= call;
		public void Invoke() => m_Calls?.Invoke();
	}
	public abstract class UnityEvent<T0> { }
}
namespace UnityEngine.Serialization
{
	public class FormerlySerializedAsAttribute : Attribute { }
}
