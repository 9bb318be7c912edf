// Stand-in for the game engine's input, log, player prefs, resources and application, for the
// phone's Java bridge (display metrics from Screen) and for the social API that forwards to the
// active platform.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum TouchPhase { Began, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Touches and keys as the host feeds them; a key is down for one frame.</summary>
	public static class Input
	{
		static readonly List<Touch> current = new List<Touch>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static int nextFinger;

		internal static void Reset() { current.Clear(); keys.Clear(); nextFinger = 0; }

		public static int touchCount { get { return current.Count; } }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		public static void BeginTouch(Vector2 screenPosition)
		{
			current.Add(new Touch { fingerId = nextFinger++, position = screenPosition, phase = TouchPhase.Began });
		}

		/// <summary>Lifts the finger that went down last.</summary>
		public static void EndTouch(Vector2 screenPosition)
		{
			int i = current.FindLastIndex(t => t.phase != TouchPhase.Ended);
			if (i >= 0) current[i] = new Touch { fingerId = current[i].fingerId, position = screenPosition, phase = TouchPhase.Ended };
		}

		public static void PressKey(KeyCode key) { keys.Add(key); }

		internal static void EndFrame()
		{
			keys.Clear();
			current.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < current.Count; i++) current[i] = new Touch { fingerId = current[i].fingerId, position = current[i].position, phase = TouchPhase.Stationary };
		}
	}

	public static class Debug
	{
		public static TextWriter output = Console.Out;
		public static void Log(object message) { output.WriteLine(message); }
		/// <summary>
		/// Written exactly like Log, with none of the warning marking that Unity gives.
		/// </summary>
		public static void LogWarning(object message) { output.WriteLine(message); }
		public static void LogException(Exception e) { output.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}

	/// <summary>Kept in a file in the working folder, written by Save and when the game quits.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		internal static void Reset() { values = null; }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (var line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			File.WriteAllLines(path, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	/// <summary>The Resources folders are filled by the scene.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, List<Object>> folders = new Dictionary<string, List<Object>>();

		internal static void Reset() { folders.Clear(); }

		/// <summary>Files a prefab under folder; it leaves the scene and is only copied from.</summary>
		public static void Add(string folder, GameObject prefab)
		{
			PlayerLoop.Unregister(prefab);
			if (!folders.ContainsKey(folder)) folders[folder] = new List<Object>();
			folders[folder].Add(prefab);
		}

		public static Object[] LoadAll(string path)
		{
			return folders.TryGetValue(path, out var list) ? list.ToArray() : new Object[0];
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English }

	public static class Application
	{
		public static bool quitting;
		/// <summary>
		/// Fixed answers in this stub; Unity reports the device's network state and language.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		internal static void Reset() { quitting = false; }

		/// <summary>Saves the prefs; the host ends the program after the frame.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			quitting = true;
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string here, where Unity gives the device's model.
		/// </summary>
		public static string deviceModel { get { return "Console host"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}

	/// <summary>The phone's Java objects: the activity, its window manager and display fill DisplayMetrics from Screen.</summary>
	public class AndroidJavaObject
	{
		readonly string className;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public AndroidJavaObject(string className) { this.className = className; }

		public T Get<T>(string fieldName) { return fields.TryGetValue(fieldName, out var v) ? (T)v : default(T); }

		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName == "getWindowManager") return (T)(object)new AndroidJavaObject("android.view.WindowManager");
			if (methodName == "getDefaultDisplay") return (T)(object)new AndroidJavaObject("android.view.Display");
			// Only the two method names above are answered and any other name throws, where the
			// Java bridge would call that method on the Java object.
			throw new NotSupportedException(className + "." + methodName);
		}

		public void Call(string methodName, params object[] args)
		{
			if (methodName != "getMetrics") throw new NotSupportedException(className + "." + methodName);
			var metrics = (AndroidJavaObject)args[0];
			// Only widthPixels and xdpi are filled, both from Screen; any other DisplayMetrics
			// field read through Get stays at its type's default.
			metrics.fields["widthPixels"] = Screen.width;
			metrics.fields["xdpi"] = Screen.dpi;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
			return Get<T>(fieldName);
		}
	}

	/// <summary>Forwards to the active social platform.</summary>
	public static class Social
	{
		/// <summary>
		/// Null until the host sets it, so localUser and both report calls throw a
		/// NullReferenceException before then; in Unity, Social.Active starts as the platform's
		/// default.
		/// </summary>
		public static ISocialPlatform Active;
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}
}
