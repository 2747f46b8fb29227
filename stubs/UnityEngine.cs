// Stand-in for the Unity engine, which no registry serves: only the members that the game's scripts
// call, with no rendering, physics or sound. Engine.RunFrame does the engine's part of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			scene.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return GetComponent<Transform>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		internal IEnumerable<Component> Components { get { return components.ToList(); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public void SendMessage(string methodName, params object[] value)
		{
			foreach (Component component in Components)
				Engine.Call(component, methodName, value);
		}

		// Takes a name or a "parent/child" path, and finds active objects only.
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in scene.Where(g => g.activeSelf))
			{
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == path[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0)
					return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// Calls the method by name; one that returns an IEnumerator runs on as a coroutine.
		public void StartCoroutine(string methodName, params object[] value)
		{
			IEnumerator routine = Engine.Call(this, methodName, value) as IEnumerator;
			if (routine != null)
				Engine.Step(this, routine);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Wait(this, null, methodName, time);
		}
	}

	/// <summary>
	/// The engine's part: runs the behaviours of the active objects one frame at a time, with
	/// their Invokes and coroutines counted in scaled time.
	/// </summary>
	public static class Engine
	{
		class Waiting
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string invoke;
			public float due;
		}

		static List<Waiting> waiting = new List<Waiting>();
		static float time;

		public static void RunFrame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours())
				Call(b, "Update");
			foreach (Waiting w in waiting.Where(w => w.due <= time).ToList())
			{
				waiting.Remove(w);
				if (w.routine != null)
					Step(w.owner, w.routine);
				else
					Call(w.owner, w.invoke);
			}
			foreach (MonoBehaviour b in Behaviours())
				Call(b, "LateUpdate");
		}

		static List<MonoBehaviour> Behaviours()
		{
			return GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.Components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
		}

		// An exception in a script is logged and the frame goes on, as in Unity.
		internal static object Call(object target, string methodName, params object[] value)
		{
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				return method == null ? null : method.Invoke(target, value);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
				return null;
			}
		}

		// Runs a coroutine up to its next yield and keeps it until its wait is over.
		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			try
			{
				if (routine.MoveNext())
				{
					WaitForSeconds wait = routine.Current as WaitForSeconds;
					Wait(owner, routine, null, wait == null ? 0 : wait.seconds);
				}
			}
			catch (Exception e)
			{
				Debug.Log(e);
			}
		}

		internal static void Wait(MonoBehaviour owner, IEnumerator routine, string invoke, float seconds)
		{
			waiting.Add(new Waiting { owner = owner, routine = routine, invoke = invoke, due = time + seconds });
		}

		internal static void EndScene()
		{
			GameObject.scene.Clear();
			waiting.Clear();
		}
	}

	public struct Vector2
	{
		public static readonly Vector2 up = new Vector2(0, 1);
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}

		// Unsigned, in degrees.
		public static float Angle(Vector2 from, Vector2 to)
		{
			double length = Math.Sqrt((from.x * from.x + from.y * from.y) * (to.x * to.x + to.y * to.y));
			return length == 0 ? 0 : (float)(Math.Acos(Math.Clamp((from.x * to.x + from.y * to.y) / length, -1, 1)) * 180 / Math.PI);
		}

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ")";
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public struct RaycastHit
	{
	}

	public class Camera : Behaviour
	{
		// No projection: a world point is its own screen point.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		// Unity refuses to play a disabled source.
		public void Play()
		{
			if (enabled)
				isPlaying = true;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public static class Mathf
	{
		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f);
		}

		public static bool Approximately(float a, float b)
		{
			return Math.Abs(a - b) < 1e-6f;
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static string loadedLevelName;

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}

		// Ends the running scene's objects and records the scene asked for.
		public static void LoadLevel(string name)
		{
			Engine.EndScene();
			loadedLevelName = name;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Saved settings in PlayerPrefs.txt in the working folder, one key=value a line, read at each
	/// Get and written at each Set. A missing key reads as "" and 0.
	/// </summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";

		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> prefs = new Dictionary<string, string>();
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					int at = line.IndexOf('=');
					if (at > 0)
						prefs[line.Substring(0, at)] = line.Substring(at + 1);
				}
			}
			return prefs;
		}

		public static string GetString(string key)
		{
			return Read().GetValueOrDefault(key, "");
		}

		public static int GetInt(string key)
		{
			int value;
			int.TryParse(GetString(key), out value);
			return value;
		}

		public static void SetString(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}
	}
}
