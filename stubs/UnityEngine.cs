// Stand-in for the Unity engine (UnityEngine), which can't be had here: only the members that src/ and the other
// stand-ins call, with one scene that is never unloaded and Engine.Frame playing Unity's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		public static Object FindObjectOfType(Type type)
		{
			return Engine.Components.Find(type.IsInstanceOfType);
		}

		// The stand-in's one scene is never unloaded, so every object already lives on: there is nothing to do.
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public class GameObject : Object
	{
		public Transform transform = new Transform();

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T();
			component.gameObject = this;
			Engine.Components.Add(component);
			Engine.Call(component, "Awake");
			return component;
		}
	}

	public class MonoBehaviour : Object
	{
		public GameObject gameObject;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public void StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { routine = routine };
			if (coroutine.Step())
				coroutines.Add(coroutine);
		}

		public void StopAllCoroutines()
		{
			coroutines.Clear();
		}
	}

	public class Transform
	{
		public Vector3 localEulerAngles;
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

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// Downloads for real, through the proxy that http_proxy names.
	public class WWW : IDisposable
	{
		public volatile bool isDone;
		public string error;
		public string text;

		public WWW(string url)
		{
			Task.Run(async () =>
			{
				try
				{
					using (HttpClient client = new HttpClient())
					{
						HttpResponseMessage response = await client.GetAsync(url);
						text = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode)
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e)
				{
					error = e.Message;
				}
				isDone = true;
			});
		}

		public void Dispose()
		{
			text = null;
		}
	}

	// Kept in PlayerPrefs.txt in the working directory, as a device keeps them across runs.
	public static class PlayerPrefs
	{
		const string FILE = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FILE))
						foreach (string line in File.ReadAllLines(FILE))
							values[line.Split('\t')[0]] = line.Substring(line.IndexOf('\t') + 1);
				}
				return values;
			}
		}

		public static int GetInt(string key)
		{
			int value;
			return Values.ContainsKey(key) && int.TryParse(Values[key], out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.ContainsKey(key) ? Values[key] : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FILE, lines);
		}
	}

	public static class Application
	{
		// The stand-in plays the editor's part.
		public static bool isEditor = true;

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	// The frame loop, in Unity's place.
	public static class Engine
	{
		internal static List<MonoBehaviour> Components = new List<MonoBehaviour>();
		internal static int frameCount;

		public static void Frame(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour component in Components.ToArray())
				if (!component.started)
				{
					component.started = true;
					Call(component, "Start");
				}
			foreach (MonoBehaviour component in Components.ToArray())
				foreach (Coroutine coroutine in component.coroutines.ToArray())
					if (component.coroutines.Contains(coroutine) && coroutine.Due && !coroutine.Step())
						component.coroutines.Remove(coroutine);
		}

		internal static void Call(MonoBehaviour component, string method)
		{
			MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info != null)
				info.Invoke(component, null);
		}
	}

	class Coroutine
	{
		public IEnumerator routine;
		int frame;
		float resumeAt;

		// Runs the routine up to its next yield; false once it has ended.
		public bool Step()
		{
			bool running = routine.MoveNext();
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			frame = Engine.frameCount;
			resumeAt = Time.time + (wait != null ? wait.seconds : 0);
			return running;
		}

		// A download is due once it is done, anything else on a later frame once its seconds have passed.
		public bool Due
		{
			get
			{
				WWW download = routine.Current as WWW;
				if (download != null)
					return download.isDone;
				return Engine.frameCount > frame && Time.time >= resumeAt;
			}
		}
	}
}
