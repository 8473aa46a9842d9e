// The host: does the engine's part for this game. It starts scene 0 (StartupLoad), which loads the
// game scene (built in Scenes.cs), runs frames and carries out typed commands that stand in for the
// keyboard and the mouse.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class GameHost
{
	public TextWriter Output;

	public GameHost(string dataDir, TextWriter output)
	{
		Output = output;
		ResetGameStatics();
		Engine.Reset();
		Physics.Reset();
		Engine.Log = line => Output.WriteLine(line);
		string root = AppContext.BaseDirectory;
		Directory.CreateDirectory(dataDir);
		Engine.PersistentDataPath = Path.GetFullPath(dataDir);
		Engine.ResourcesRoot = Path.Combine(root, "Resources");
		Input.LoadSettings(Path.Combine(root, "ProjectSettings", "InputManager.json"));
		Physics.LoadSettings(Path.Combine(root, "ProjectSettings", "DynamicsManager.json"));
		Engine.SceneBuilders[0] = Scenes.BuildStartup;
		Engine.SceneBuilders[1] = Scenes.BuildGame;
		Engine.LoadScene(0);
	}

	public bool Quit => Engine.Quit;

	static Dictionary<System.Reflection.FieldInfo, object> firstStatics;

	// A new host is a new start of the program: the game's static fields go back to their values before the first start
	// (arrays as copies of them).
	static void ResetGameStatics()
	{
		const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public
			| System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
		if (firstStatics == null)
		{
			firstStatics = new Dictionary<System.Reflection.FieldInfo, object>();
			foreach (Type type in typeof(GlobalGameControls).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (System.Reflection.FieldInfo field in type.GetFields(all).Where(f => !f.IsLiteral && !f.IsInitOnly))
				{
					firstStatics[field] = field.GetValue(null) is Array array ? array.Clone() : field.GetValue(null);
				}
			}
			return;
		}
		foreach (KeyValuePair<System.Reflection.FieldInfo, object> first in firstStatics)
		{
			first.Key.SetValue(null, first.Value is Array array ? array.Clone() : first.Value);
		}
	}

	public void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.Quit; i++)
		{
			Engine.Step();
			Input.EndFrame();
		}
	}

	// The text of every visible GUIText, TextMesh and UI Text, one a line.
	public string Screen()
	{
		var text = new StringBuilder();
		foreach (GameObject go in Engine.AllGameObjects.ToList())
		{
			if (!go.activeInHierarchy)
			{
				continue;
			}
			foreach (Component c in go.GetComponents<Component>())
			{
				string shown = c switch
				{
					GUIText g when g.enabled => g.text,
					TextMesh t => t.text,
					UnityEngine.UI.Text u when u.enabled => u.text,
					_ => null
				};
				if (!string.IsNullOrEmpty(shown))
				{
					text.AppendLine(shown);
				}
			}
		}
		return text.ToString();
	}

	public GameObject Find(string name)
	{
		return Engine.AllGameObjects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
	}

	// Moves the mouse to the object's point on the screen of the camera that draws its layer, and clicks.
	public bool Click(string name)
	{
		GameObject target = Find(name);
		if (target == null)
		{
			Output.WriteLine("no active object named " + name);
			return false;
		}
		Camera camera = UnityEngine.Object.FindObjectsOfType<Camera>()
			.Where(c => c.enabled && c.gameObject.activeInHierarchy && (c.cullingMask & (1 << target.layer)) != 0)
			.OrderByDescending(c => c.depth).FirstOrDefault() ?? Camera.main;
		Vector3 point = camera.WorldToScreenPoint(target.transform.position);
		Input.SetMousePosition(new Vector3(point.x, point.y, 0));
		Frames(1);
		Input.Press("mouse 0");
		Frames(1);
		Input.Release("mouse 0");
		Frames(1);
		return true;
	}

	// Carries out one typed command; returns false on quit.
	public bool Run(string line)
	{
		string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0 || parts[0].StartsWith("#"))
		{
			return true;
		}
		string arg = parts.Length > 1 ? parts[1] : "";
		switch (parts[0])
		{
		case "wait":
			Frames(arg == "" ? 1 : int.Parse(arg));
			break;
		case "key":
		case "press":
			Input.Press(arg);
			Frames(1);
			Input.Release(arg);
			Frames(1);
			break;
		case "hold":
			Input.Press(arg);
			Frames(1);
			break;
		case "release":
			Input.Release(arg);
			Frames(1);
			break;
		case "mouse":
		{
			string[] xy = arg.Split(' ');
			Input.SetMousePosition(new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0));
			Frames(1);
			break;
		}
		case "look":
		{
			string[] xy = arg.Split(' ');
			Input.MoveMouse(float.Parse(xy[0]), float.Parse(xy[1]));
			Frames(1);
			break;
		}
		case "click":
			Click(arg);
			break;
		case "type":
			Input.Type(arg);
			Frames(1);
			break;
		case "screen":
			Output.WriteLine(Screen());
			break;
		case "quit":
			return false;
		default:
			Output.WriteLine("unknown command: " + parts[0]);
			break;
		}
		return !Engine.Quit;
	}
}
