/*
 * Stand-in for the Unity engine's services that the scripts call: Time, Input, Screen, Debug,
 * Application (scene loads, persistentDataPath, URLs, screenshots), AsyncOperation, PlayerPrefs (a
 * file under persistentDataPath, written at each change), Resources (files under the build
 * output's Resources folder), WWW (http through HttpClient, file:// from disk), Camera, and
 * the named placeholder assets (TextAsset, Sprite, AudioClip, Material, Shader).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityStub;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	public enum KeyCode { None, Space }

	public static class Input
	{
		static bool down, up;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		// The host's side: pointer and keys as the player works them.
		public static void Press(float x, float y) { mousePosition = new Vector3(x, y, 0f); down = true; }
		public static void MoveTo(float x, float y) { mousePosition = new Vector3(x, y, 0f); }
		public static void Release() { up = true; }
		public static void SetKey(KeyCode key, bool pressed) { if (pressed) keys.Add(key); else keys.Remove(key); }

		internal static void EndFrame() { down = up = false; }
		internal static void Reset() { down = up = false; keys.Clear(); mousePosition = Vector3.zero; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log " + message); }
		public static void LogError(object message) { Engine.Print("log " + message); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum RuntimePlatform { Android, IPhonePlayer }

	public class AsyncOperation : YieldInstruction
	{
		public bool allowSceneActivation = true;
		internal string scene;
		int frames;
		public float progress { get; private set; }
		public bool isDone { get; private set; }

		/// <summary>Loading takes a few frames, then holds at 0.9 until activation is allowed.</summary>
		internal void Advance()
		{
			if (isDone) return;
			progress = Math.Min(0.9f, ++frames * 0.3f);
			if (progress >= 0.9f && allowSceneActivation)
			{
				Engine.loads.Remove(this);
				Engine.LoadScene(scene);
				progress = 1f;
				isDone = true;
			}
		}
	}

	public static class Application
	{
		public const string DataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return Engine.Reachability; } }

		/// <summary>From UNITY_PERSISTENT_DATA_PATH, else the folder "persistent" under the working directory.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Path.GetFullPath(Environment.GetEnvironmentVariable(DataPathVariable) ?? "persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var operation = new AsyncOperation { scene = name };
			Engine.loads.Add(operation);
			return operation;
		}

		public static void OpenURL(string url) { Engine.Print("url " + url); }

		/// <summary>There is no renderer: the screenshot is a blank one-pixel PNG.</summary>
		public static void CaptureScreenshot(string fileName)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, fileName), Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg=="));
		}
	}

	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, string[]> values = new Dictionary<string, string[]>();

		static Dictionary<string, string[]> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (loadedFrom != file)
				{
					loadedFrom = file;
					values = File.Exists(file)
						? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file))
						: new Dictionary<string, string[]>();
				}
				return values;
			}
		}

		/// <summary>Drops what was read, so the next access reads the file again, as a new run does.</summary>
		internal static void Forget() { loadedFrom = null; }

		static void Set(string key, string type, string value)
		{
			Values[key] = new[] { type, value };
			File.WriteAllText(loadedFrom, System.Text.Json.JsonSerializer.Serialize(values));
		}

		static string Get(string key, string type)
		{
			string[] v;
			return Values.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value); }
		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }
	}

	public class TextAsset : Object
	{
		public TextAsset() {}
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	/// <summary>A named placeholder: there is no art.</summary>
	public class Sprite : Object
	{
		public Sprite() {}
		public Sprite(string name) { this.name = name; }
	}

	/// <summary>A named placeholder: there is no sound data.</summary>
	public class AudioClip : Object
	{
		public AudioClip() {}
		public AudioClip(string name) { this.name = name; }
	}

	public static class Resources
	{
		/// <summary>A .json or .txt file under Resources loads as a TextAsset; anything else, art included, is missing.</summary>
		public static Object Load(string path)
		{
			foreach (string extension in new[] { ".json", ".txt" })
			{
				string file = Path.Combine(Engine.ResourcesPath, path + extension);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		public static T[] LoadAll<T>(string path) where T : Object { T one = Load<T>(path); return one == null ? new T[0] : new[] { one }; }
	}

	public sealed class WWW
	{
		/// <summary>
		/// Fetches at once, so the download is done when the script first yields on it; each
		/// request takes the proxy in force (http_proxy, or HttpClient.DefaultProxy) when it is made.
		/// </summary>
		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					bytes = File.ReadAllBytes(url.Substring("file://".Length));
				}
				else
				{
					using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
					using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url)))
					{
						if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
						else bytes = response.Content.ReadAsByteArrayAsync().Result;
					}
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			bytes = bytes ?? new byte[0];
		}

		public float progress { get { return 1f; } }
		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get { return Engine.Objects.Where(o => o.CompareTag("MainCamera") && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public sealed class Shader : Object
	{
		public Shader(string name) { this.name = name; }
	}

	public sealed class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; name = shader.name; }

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0f; }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public sealed class MeshRenderer : Renderer {}
	public sealed class SkinnedMeshRenderer : Renderer {}
}
