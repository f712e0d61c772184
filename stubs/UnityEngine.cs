// Stand-in for the Unity engine: a plain replacement with only the members that src/ and the
// example host call. It keeps objects, components, time, invokes and player prefs; it renders,
// animates and simulates nothing. Engine is the host's side: it runs frames as Unity would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		bool destroyed;

		// A destroyed object counts as missing, as in Unity.
		public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

		public static void Destroy(Object obj)
		{
			// Takes effect at once here, removing the object from lookups and frames, whereas
			// Unity destroys at the end of the frame.
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					Destroy(child.gameObject);
				go.transform.parent = null;
				Engine.objects.Remove(go);
			}
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}

		public override string ToString() => GetType().Name;
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Only sets the flag; unlike Unity, no OnEnable or OnDisable is called.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public Component AddComponent(Type type)
		{
			// Unlike Unity, no Awake or OnEnable runs here; a script's first call is Start in the
			// next Frame.
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>
		/// Matches the plain name only; Unity also accepts a slash-separated path through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		// Calls the method on every script of this object, private ones too, as Unity's messages do.
		public void SendMessage(string methodName, object value = null)
		{
			// A script without the method is skipped silently, whereas Unity's default reports an
			// error when no script receives the message.
			foreach (var script in components.OfType<MonoBehaviour>().ToArray())
				script.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public override string ToString() => $"{GetType().Name} enabled={enabled}";
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal void Call(string method, object value = null)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
		}

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Pending { script = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.script == this && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public static class Engine
	{
		internal class Pending { public MonoBehaviour script; public string method; public float due, repeat; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Pending> invokes = new List<Pending>();

		public static void Reset()
		{
			objects.Clear();
			invokes.Clear();
			Time.timeScale = 1;
			Time.time = 0;
		}

		static bool Running(MonoBehaviour s) => s.enabled && s.gameObject && s.gameObject.activeInHierarchy;

		// One frame: Start once, then Update, on the active scripts; then the invokes due on scaled time.
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var scripts = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
			foreach (var s in scripts)
				if (!s.started && Running(s))
				{
					s.started = true;
					s.Call("Start");
				}
			foreach (var s in scripts)
				if (s.started && Running(s))
					s.Call("Update");
			foreach (var i in invokes.ToArray())
			{
				if (!i.script.gameObject)
					invokes.Remove(i);
				else if (i.due <= Time.time)
				{
					if (i.repeat > 0)
						i.due += i.repeat;
					else
						invokes.Remove(i);
					i.script.Call(i.method);
				}
			}
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		/// <summary>
		/// A plain field: unlike Unity, a child's position does not follow its parent, and changing
		/// parent moves nothing.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Transform GetChild(int index) => children[index];
		public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
		public override string ToString() => $"Transform position={position}";
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			float wa = 1 - t, wb = t;
			if (dot < 0.9995f)
			{
				float angle = MathF.Acos(dot), sin = MathF.Sin(angle);
				wa = MathF.Sin((1 - t) * angle) / sin;
				wb = MathF.Sin(t * angle) / sin;
			}
			return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float time;
	}

	// Ints only, kept in a file beside the program so that the next launch sees them.
	public static class PlayerPrefs
	{
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs => prefs ??= File.Exists(path)
			? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) ? v : defaultValue;

		public static void SetInt(string key, int value)
		{
			Prefs[key] = value;
			File.WriteAllLines(path, Prefs.Select(p => p.Key + "\t" + p.Value));
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			File.Delete(path);
		}
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>
		/// Fixed to Android here, unlike Unity, which reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static int loadedLevel => 0;
		/// <summary>
		/// Only logs the request; Unity loads the scene, but here the current scene stays as it is.
		/// </summary>
		public static void LoadLevel(string name) => Debug.Log($"Application.LoadLevel: {name}");
		public static void LoadLevel(int index) => Debug.Log($"Application.LoadLevel: {index}");
		public static void Quit() => Debug.Log("Application.Quit");
		public static void OpenURL(string url) => Debug.Log($"Application.OpenURL: {url}");
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public override string ToString() => $"AudioSource isPlaying={isPlaying}";
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		/// <summary>
		/// Any name is accepted here; Unity warns on a parameter the controller does not define and
		/// changes nothing.
		/// </summary>
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
		public override string ToString() => "Animator" + string.Concat(bools.Select(b => $" {b.Key}={b.Value}"));
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public override string ToString() => $"Rigidbody isKinematic={isKinematic}";
	}

	public class Collider : Component
	{
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
		public override string ToString() => FormattableString.Invariant($"Image enabled={enabled} fillAmount={fillAmount:F2}");
	}
}
