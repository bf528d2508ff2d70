// Plain stand-in for the Unity 4 engine (UnityEngine), not a rebuilt engine: only the members
// that the game's scripts, the other stand-ins and the start call. Engine.Frame runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool gone { get { return destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.gone;
			bool bNull = ReferenceEquals(b, null) || b.gone;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj, float t = 0) { Engine.destroys.Add(new Engine.Timed { target = obj, due = Time.time + t }); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			// Unlike Unity, where a clone keeps the source's active state and takes the given
			// rotation, this stub always activates the copy and ignores the rotation.
			copy.SetActive(true);
			copy.transform.position = position;
			foreach (Component made in map.Values.OfType<Component>())
				for (Type t = made.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(made) is Object old && map.ContainsKey(old)) f.SetValue(made, map[old]);
			return map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				// This is a shallow copy: arrays and lists in the cloned component are the same
				// instances the original holds, whereas Unity gives the clone its own copies of
				// serialized arrays and lists.
				Component made = (Component)c.MemberwiseClone();
				made.gameObject = copy;
				if (made is MonoBehaviour) ((MonoBehaviour)made).started = false;
				copy.components.Add(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Sends no OnEnable or OnDisable, which Unity sends when activation changes.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake and OnEnable are never sent in this stub, whereas Unity calls them as soon as
			// an active object gets the component; scripts get only Start and the update messages
			// from Engine.Frame.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)components.FirstOrDefault(c => c is T); }

		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			if (activeInHierarchy)
			{
				found.AddRange(components.Where(c => type.IsInstanceOfType(c)));
				foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren(type));
			}
			return found.ToArray();
		}

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = Engine.Method(b.GetType(), methodName);
				if (m == null) continue;
				received = true;
				object result = Engine.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator) b.StartCoroutine_Auto((IEnumerator)result);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { SendMessage(methodName, null, options); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool gone { get { return destroyed || gameObject.destroyed; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine_Auto(routine); }

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.Step(c);
			return c;
		}

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Timed { target = this, method = methodName, due = Time.time + time }); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float resumeAt;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>The host's side: the scene's objects and the frame loop.</summary>
	public static class Engine
	{
		internal class Timed { public Object target; public string method; public float due; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Timed> invokes = new List<Timed>();
		internal static List<Timed> destroys = new List<Timed>();
		static int frameCount;

		/// <summary>Destroys every object and starts time again, as loading a scene does.</summary>
		public static void NewScene()
		{
			foreach (GameObject o in objects) o.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			Time.time = 0;
		}

		public static IEnumerable<T> FindAll<T>() where T : Component
		{
			return objects.ToList().SelectMany(o => o.components.OfType<T>());
		}

		/// <summary>Runs one frame of the given length.</summary>
		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> scripts = FindAll<MonoBehaviour>().ToList();
			// FixedUpdate runs exactly once per frame with the frame's deltaTime, unlike Unity,
			// which runs it zero or more times per frame on a fixed timestep.
			foreach (string message in new[] { "Start", "FixedUpdate", "Update" })
				foreach (MonoBehaviour b in scripts)
				{
					if (!b.enabled || !b.gameObject.activeInHierarchy || b.started != (message != "Start")) continue;
					if (message == "Start") b.started = true;
					MethodInfo m = Method(b.GetType(), message);
					if (m != null) Call(b, m, null);
				}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.frame == frameCount || Time.time < c.resumeAt) continue;
				coroutines.Remove(c);
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) continue;
				Step(c);
			}
			foreach (Timed t in invokes.Where(t => t.due <= Time.time).ToList())
			{
				invokes.Remove(t);
				if (t.target != null) Call(t.target, Method(t.target.GetType(), t.method), null);
			}
			foreach (Timed t in destroys.Where(t => t.due <= Time.time).ToList())
			{
				destroys.Remove(t);
				GameObject o = t.target as GameObject;
				// A destroyed component stays in its object's list, so GetComponent and the frame
				// loop still reach it, whereas Unity removes it.
				if (ReferenceEquals(o, null)) { t.target.destroyed = true; continue; }
				foreach (GameObject gone in objects.Where(x => x == o || IsChildOf(x.transform, o.transform)).ToList())
				{
					gone.destroyed = true;
					objects.Remove(gone);
				}
			}
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo m;
			if (!methods.TryGetValue(type.FullName + "." + name, out m))
				methods[type.FullName + "." + name] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		static bool IsChildOf(Transform t, Transform parent)
		{
			for (Transform p = t.parent; p != null; p = p.parent) if (ReferenceEquals(p, parent)) return true;
			return false;
		}

		internal static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) return;
			}
			catch (Exception e)
			{
				Debug.Log(e);
				return;
			}
			c.frame = frameCount;
			c.resumeAt = c.routine.Current is WaitForSeconds ? Time.time + ((WaitForSeconds)c.routine.Current).seconds : 0;
			coroutines.Add(c);
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
				return null;
			}
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;

		/// <summary>Setting the parent keeps the world position, as in Unity.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// World position is the sum of the parents' positions; parent rotation and scale are
			// ignored, unlike in Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public void Rotate(Vector3 eulerAngles) { localEulerAngles = localEulerAngles + eulerAngles; }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Quaternion
	{
		/// <summary>
		/// Ignores the angles, unlike Unity, which builds a rotation from them.
		/// </summary>
		public static Quaternion EulerAngles(float x, float y, float z) { return new Quaternion(); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a); }
	}

	public static class Mathf
	{
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public static class Random
	{
		static string seed = Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED");
		static System.Random random = seed == null ? new System.Random() : new System.Random(int.Parse(seed));
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public void Play() { Debug.Log("(sound) " + name); }
		public void Stop() { }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10;
	}

	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		/// <summary>
		/// Nothing here moves a body. Velocity and angular velocity only accumulate, isKinematic is
		/// never read, and no gravity, drag, collision or collision message ever runs, unlike
		/// Unity's physics step.
		/// </summary>
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;

		/// <summary>Mass 1: a force adds force × time to the velocity, an impulse adds itself.</summary>
		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force * (mode == ForceMode.Force ? Time.deltaTime : 1); }

		public void AddRelativeTorque(float x, float y, float z, ForceMode mode) { angularVelocity = angularVelocity + new Vector3(x, y, z) * (mode == ForceMode.Force ? Time.deltaTime : 1); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public static class Handheld
	{
		public static void Vibrate() { Debug.Log("(vibrate)"); }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "stand-in";
	}

	public static class Application
	{
		public static string levelToLoad;
		public static void LoadLevel(string name) { levelToLoad = name; Debug.Log("LoadLevel " + name); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { Debug.Log("Gizmo cube " + center + " size " + size + " " + color); }
		public static void DrawLine(Vector3 from, Vector3 to) { Debug.Log("Gizmo line " + from + " to " + to + " " + color); }
	}

	public class Texture : Object
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenuAttribute : Attribute
	{
		public ContextMenuAttribute(string name) { }
	}

	/// <summary>
	/// Key values in memory; UNITY_PLAYERPREFS names a file that they are read from at first use
	/// and that Save writes, one "type key value" line each, tab-separated.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> keys;

		static Dictionary<string, object> Keys()
		{
			if (keys != null) return keys;
			keys = new Dictionary<string, object>();
			string file = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
			if (!string.IsNullOrEmpty(file) && File.Exists(file))
				foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
					keys[p[1]] = p[0] == "i" ? int.Parse(p[2]) : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
			return keys;
		}

		public static int GetInt(string key) { object v; return Keys().TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return Keys().TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static string GetString(string key) { object v; return Keys().TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { Keys()[key] = value; }
		public static void SetFloat(string key, float value) { Keys()[key] = value; }
		public static void SetString(string key, string value) { Keys()[key] = value; }
		public static bool HasKey(string key) { return Keys().ContainsKey(key); }
		public static void DeleteKey(string key) { Keys().Remove(key); }
		public static void DeleteAll() { Keys().Clear(); }

		public static void Save()
		{
			string file = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
			if (string.IsNullOrEmpty(file)) return;
			File.WriteAllLines(file, Keys().Select(k => (k.Value is int ? "i" : k.Value is float ? "f" : "s") + "\t" + k.Key + "\t" + Convert.ToString(k.Value, CultureInfo.InvariantCulture)));
		}
	}

	public class WWWForm
	{
		internal List<string> fields = new List<string>();
		public void AddField(string fieldName, string value) { fields.Add(fieldName + "=" + value); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>
	/// The scores server can't be had: UNITY_WWW_DIR names a folder of answers, one file for each
	/// request, named by the URL's last path segment.
	/// </summary>
	public class WWW : YieldInstruction
	{
		public string text = "";
		public Texture texture;

		public WWW(string url)
		{
			string dir = Environment.GetEnvironmentVariable("UNITY_WWW_DIR");
			string file = dir == null ? null : Path.Combine(dir, url.Split('?')[0].Split('/').Last());
			if (file == null || !File.Exists(file)) return;
			text = File.ReadAllText(file);
			texture = new Texture();
		}

		public WWW(string url, WWWForm form) : this(url)
		{
			Debug.Log("POST " + url + " " + string.Join(" ", form.fields));
		}
	}

	/// <summary>
	/// Never reaches the address that the code names: pings the host in UNITY_PING_HOST, or
	/// 127.0.0.1, and is done when the answer comes.
	/// </summary>
	public class Ping
	{
		public bool isDone;

		/// <summary>
		/// The constructor waits up to 1000 ms for the reply, while Unity's Ping returns at once
		/// and sets isDone later.
		/// </summary>
		public Ping(string address)
		{
			string host = Environment.GetEnvironmentVariable("UNITY_PING_HOST") ?? "127.0.0.1";
			try
			{
				isDone = new System.Net.NetworkInformation.Ping().Send(host, 1000).Status == System.Net.NetworkInformation.IPStatus.Success;
			}
			catch (Exception)
			{
				isDone = false;
			}
		}
	}
}
