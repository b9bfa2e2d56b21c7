// Stand-in for the Unity engine (not Unity's code): time, input, application, scenes, logging,
// player prefs and the host's side of the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	// What the host (example/, tests/) calls: scene builders, frames, keys, clicks and the screen.
	public static class Host
	{
		public static bool quitRequested { get; internal set; }
		public static IReadOnlyList<string> errors { get { return Engine.errors; } }

		public static void registerScene(string name, Action builder) { Engine.scenes[name] = builder; }
		public static void loadScene(string name) { Engine.loadScene(name); }

		// Prefabs are assets outside every scene: never awake, updated or unloaded.
		public static T prefab<T>(T root) where T : Object
		{
			GameObject go = root as GameObject ?? (root as Component).gameObject;
			go.prefab = true;
			return root;
		}

		public static float frameTime { get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30f; } }

		public static void frame() { Engine.frame(frameTime); }

		public static void run(float seconds)
		{
			for (float t = 0; t < seconds && !quitRequested; t += frameTime) frame();
		}

		public static void press(KeyCode key) { Input.queue(key); }

		public static bool click(string name)
		{
			GameObject go = GameObject.Find(name);
			if (go == null) return false;
			foreach (EventSystems.IPointerClickHandler h in go.components.OfType<EventSystems.IPointerClickHandler>().ToList())
				h.OnPointerClick(new EventSystems.PointerEventData());
			return true;
		}

		public static void setPaths(string persistentDataPath, string streamingAssetsPath)
		{
			Application.persistentDataPath = persistentDataPath;
			Application.streamingAssetsPath = streamingAssetsPath;
			Directory.CreateDirectory(persistentDataPath);
		}

		public static string screen() { return TextScreen.draw(); }

		public static void reset()
		{
			Engine.reset();
			quitRequested = false;
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// fixedTime equals time in this stub, where Unity advances it in steps of the fixed
		/// timestep.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static float timeScale = 1f;

		internal static void advance(float dt)
		{
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}

		internal static void reset()
		{
			time = deltaTime = unscaledDeltaTime = unscaledTime = 0;
			timeScale = 1f;
		}
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();

		internal static void queue(KeyCode key) { queued.Add(key); }

		// A key the host presses is down for one frame and comes up on the next.
		internal static void beginFrame()
		{
			up.Clear();
			up.UnionWith(held.Except(queued));
			down.Clear();
			down.UnionWith(queued);
			held.Clear();
			held.UnionWith(queued);
			queued.Clear();
		}

		internal static void reset()
		{
			queued.Clear(); down.Clear(); up.Clear(); held.Clear();
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		/// <summary>
		/// Always false in this stub, where Unity reports the mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return false; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "game-data");
		public static string streamingAssetsPath { get; internal set; } = "StreamingAssets";
		/// <summary>
		/// A fixed value in this stub, where Unity reports the device's actual connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static void LoadLevel(string name) { Engine.pendingScene = name; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.loading = new AsyncOperation(name);
			return Engine.loading;
		}

		/// <summary>
		/// Here Quit only saves the prefs and sets Host.quitRequested, which stops Host.run; Unity
		/// closes the player.
		/// </summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			Host.quitRequested = true;
		}

		internal static void reset()
		{
			loadedLevelName = "";
			targetFrameRate = -1;
		}
	}

	// Loading runs over a few frames and stops at 0.9 until allowSceneActivation, as in Unity.
	public class AsyncOperation : YieldInstruction
	{
		readonly string scene;
		public float progress { get; private set; }
		public bool isDone { get; private set; }
		public bool allowSceneActivation = true;

		internal AsyncOperation(string scene) { this.scene = scene; }

		internal void advance()
		{
			progress = Math.Min(0.9f, progress + 0.3f);
			if (progress >= 0.9f && allowSceneActivation)
			{
				progress = 1f;
				isDone = true;
				Engine.loading = null;
				Engine.pendingScene = scene;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed width in this stub, where Unity gives the width of the actual screen or window
		/// in pixels.
		/// </summary>
		public static int width { get { return 1280; } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Environment.MachineName.GetHashCode().ToString("x8"); }
		}
	}

	// Kept in a file under persistentDataPath, written on Save.
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, JsonElement> all
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return all.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return all.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}

		public static void SetInt(string key, int value) { all[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetString(string key, string value) { all[key] = JsonSerializer.SerializeToElement(value); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(all));
		}

		internal static void reset() { values = null; }
	}
}
