// The engine host's part: starts the program (a fresh engine, the game's statics as a new process
// has them, the scene built and woken) and turns typed commands into frames and input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using UnityEngine;

public static class Host
{
	public const int Seed = 7;

	/// <summary>Starts the game with its prefs file in folder and its log going to output.</summary>
	public static void Boot(string folder, TextWriter output)
	{
		PlayerLoop.Reset();
		Debug.output = output;
		PlayerPrefs.path = Path.Combine(folder, "PlayerPrefs.txt");
		UnityEngine.Random.seed = Seed;
		ResetStatics();
		Scene.Build();
		PlayerLoop.Load();
		PlayerLoop.Step();
	}

	/// <summary>Puts the game's static fields back as a new process would have them.</summary>
	static void ResetStatics()
	{
		foreach (Type type in typeof(GameController).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters || type.Name.StartsWith("<")) continue;
			var fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(f => !f.IsLiteral && !f.IsInitOnly).ToList();
			if (fields.Count == 0) continue;
			foreach (var f in fields) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (type.TypeInitializer == null) continue;
			// Reflection's Invoke will not run a type initializer twice; a call from IL does.
			var rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, type.TypeInitializer);
			il.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}
	}

	static void Frames(float seconds)
	{
		int frames = (int)Math.Round(seconds / Time.fixedDeltaTime);
		for (int i = 0; i < frames && !Application.quitting; i++) PlayerLoop.Step();
	}

	static Vector2 ScreenPoint(string[] words)
	{
		return new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture) * UnityEngine.Screen.width,
			float.Parse(words[2], CultureInfo.InvariantCulture) * UnityEngine.Screen.height);
	}

	/// <summary>Carries out one typed command; false once the game has quit.</summary>
	public static bool Execute(string line)
	{
		int hash = line.IndexOf('#');
		string command = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
		if (command.Length == 0) return !Application.quitting;
		Debug.output.WriteLine("> " + command);
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "wait":
				Frames(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "tap":
				Tap(command.Substring(4).Trim());
				break;
			case "touch":
				Input.BeginTouch(ScreenPoint(words));
				PlayerLoop.Step();
				break;
			case "release":
				Input.EndTouch(ScreenPoint(words));
				PlayerLoop.Step();
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				PlayerLoop.Step();
				break;
			case "show":
				Debug.output.Write(Show());
				break;
			default:
				Debug.output.WriteLine("unknown command: " + words[0]);
				break;
		}
		return !Application.quitting;
	}

	/// <summary>A press and release on the object: a click for a UI button, else the mouse on it.</summary>
	static void Tap(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null)
		{
			Debug.output.WriteLine("nothing named " + name + " on the screen");
			return;
		}
		UIButton button = target.GetComponent<UIButton>() ?? target.transform.GetComponentInChildren<UIButton>();
		if (button != null)
		{
			button.gameObject.SendMessage("OnClick");
		}
		else
		{
			target.SendMessage("OnMouseDown");
			PlayerLoop.Step();
			target.SendMessage("OnMouseUp");
			target.SendMessage("OnMouseUpAsButton");
		}
		PlayerLoop.Step();
	}

	/// <summary>What is on the screen: the GUI of the last frame, text elements, UI rows and visible sprites.</summary>
	public static string Show()
	{
		var sb = new StringBuilder("--- screen ---\n");
		foreach (var d in GUI.drawn) sb.AppendLine(d.texture != null ? "gui texture " + d.texture.name : "gui label " + d.text);
		var all = UnityEngine.Object.FindObjectsOfType<Component>();
		foreach (var text in all.OfType<GUIText>()) sb.AppendLine("text " + text.text);
		foreach (var row in all.OfType<UILabel>().GroupBy(l => Math.Round(l.transform.position.y, 2)).OrderByDescending(g => g.Key))
			sb.AppendLine("ui " + string.Join(" | ", row.OrderBy(l => l.transform.position.x).Select(l => l.text)));
		foreach (var button in all.OfType<UIButton>().Where(b => !b.isEnabled)) sb.AppendLine("ui " + button.name + " disabled");
		foreach (var root in all.OfType<SpriteRenderer>().Where(r => r.enabled && r.sprite != null && Camera.main.Sees(r.bounds))
			.GroupBy(r => Root(r.transform)))
		{
			var own = root.FirstOrDefault(r => r.transform == root.Key);
			// Parts that wear their root's own look (named after its sprite) are left out.
			var parts = root.Where(r => r.transform != root.Key && !(own != null && r.sprite.name.StartsWith(own.sprite.name + "_", StringComparison.Ordinal)))
				.Select(r => r.name + "=" + r.sprite.name);
			sb.AppendLine("sprite " + root.Key.name + " " + (Vector2)root.Key.position + ": " + (own != null ? own.sprite.name : "")
				+ (parts.Any() ? " [" + string.Join(", ", parts) + "]" : ""));
		}
		var music = Camera.main.audio;
		sb.AppendLine(music.mute ? "music muted" : string.Format(CultureInfo.InvariantCulture, "music volume {0:F2}", music.volume));
		return sb.Append("---\n").ToString();
	}

	static Transform Root(Transform t) { return t.parent == null ? t : Root(t.parent); }

	/// <summary>Reads commands until the game quits or the input ends, which closes the game too.</summary>
	public static void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null)
			if (!Execute(line)) return;
		PlayerPrefs.Save();
	}
}
