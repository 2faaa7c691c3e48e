// The start: plays the Unity player's part. It builds the first scene, runs frames of 1/30 s and carries out the
// scene changes; typed commands, one a line on standard input, stand for the player's touches and keys.
//   dotnet run --project example [-- <data folder> [<first scene>]]
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>What each scene holds (scene files are not written): its panels placed from their prefabs under
/// "UI Root", a camera, the groups, and the scene's framework last, so that the panels start before it; the lobby's
/// framework first, as its start makes the test account (PLAYER.OnCheckSample) that the lobby's panels show.</summary>
public static class Scenes
{
	public const string First = "Scene_Title";

	public static void Build(string name)
	{
		Console.WriteLine("== scene " + name);
		Host.Place(delegate
		{
			GameObject root = new GameObject("UI Root");
			root.AddComponent<UIRoot>().manualHeight = 1280;
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 1.5f, -5);
			camera.AddComponent<Camera>();
			if (name == "Scene_Title")
			{
				Panel(root, "UIPanel_Title_Main");
				camera.AddComponent<Camera_Title>();
				new GameObject("FrameWork_Title").AddComponent<FrameWork_Title>();
			}
			else if (name == "Scene_Lobby")
			{
				new GameObject("FrameWork_Lobby").AddComponent<FrameWork_Lobby>();
				foreach (string panel in new string[] { "UIPanel_Lobby_Main", "UIPanel_Lobby_Body", "UIPanel_Lobby_Weapon", "UIPanel_Lobby_Drone",
					"UIPanel_Lobby_Booster", "UIPanel_Lobby_Shop", "UIPanel_Lobby_SelectStage", "Popup_Body_PromotionInfo" })
					Panel(root, panel);
				camera.AddComponent<CameraController>();
			}
			else if (name == "Scene_Play")
			{
				Panel(root, "UIPanel_Game_Main");
				Panel(root, "UIPanel_Game_Effect");
				camera.AddComponent<CameraController>();
				new GameObject("Group_Bullet");
				new GameObject("Group_Enemy");
				new GameObject("Group_Item");
				new GameObject("FrameWork_Play").AddComponent<FrameWork_Play>();
			}
		});
	}

	static void Panel(GameObject root, string name)
	{
		GameObject panel = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/Panel/" + name));
		panel.transform.parent = root.transform;
	}
}

/// <summary>The typed commands: run N, press, touch, drop, key, hold, pause, screen, quit.</summary>
public static class Player
{
	public const float FrameTime = 1f / 30f;

	/// <summary>The first scene is the title, as in the player; a scene named here starts first instead, as the
	/// editor's Play does on an open scene.</summary>
	public static void Start(string dataFolder, string firstScene = Scenes.First)
	{
		if (dataFolder != null)
			Host.PersistentDataPath = dataFolder;
		Host.SceneBuilder = Scenes.Build;
		Host.LoadScene(firstScene);
	}

	public static void Run(int frames)
	{
		for (int i = 0; i < frames && !Host.QuitRequested; ++i)
			Host.Frame(FrameTime);
	}

	/// <summary>Carries out one command; false once the game has quit.</summary>
	public static bool Execute(string line)
	{
		List<string> words = Split(line);
		if (words.Count == 0)
			return !Host.QuitRequested;
		switch (words[0])
		{
			case "run":
				Run(words.Count > 1 ? int.Parse(words[1]) : 1);
				break;
			case "press":
				Press(words[1], words[2]);
				break;
			case "touch":
				Touch(FindPath(words[1]), words[2], words);
				break;
			case "drop":
				UICamera.Drop(FindPath(words[1]), FindPath(words[2]));
				break;
			case "key":
				Input.Hold((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), 1);
				Run(1);
				break;
			case "hold":
				Input.Hold((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), int.Parse(words[2]));
				Run(int.Parse(words[2]));
				break;
			case "pause":
				Host.ApplicationPause(words.Count < 2 || words[1] != "off");
				break;
			case "screen":
				Console.Write(Screen());
				break;
			case "quit":
				Host.QuitRequested = true;
				break;
			default:
				Console.WriteLine("?? " + line);
				break;
		}
		if (Host.QuitRequested)
			Console.WriteLine("== quit");
		return !Host.QuitRequested;
	}

	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		string[] parts = line.Trim().Split('"');
		for (int i = 0; i < parts.Length; ++i)
		{
			if (i % 2 == 1)
				words.Add(parts[i]);
			else
				words.AddRange(parts[i].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
		}
		return words;
	}

	/// <summary>A button: the public handler of the target, a class name (its first active component),
	/// Class#N (the N-th active one, in hierarchy order) or a hierarchy path.</summary>
	static void Press(string target, string method)
	{
		foreach (Component c in Targets(target))
		{
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			if (m != null)
			{
				m.Invoke(c, null);
				return;
			}
		}
		Console.WriteLine("?? no " + target + "." + method);
	}

	static List<Component> Targets(string target)
	{
		List<Component> list = new List<Component>();
		if (target.Contains("/"))
		{
			GameObject go = FindPath(target);
			if (go != null)
				list.AddRange(go.GetComponents<Component>());
			return list;
		}
		string[] parts = target.Split('#');
		int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
		foreach (Component c in Host.FindAll<Component>())
		{
			if (c.gameObject.activeInHierarchy && IsA(c.GetType(), parts[0]) && --n == 0)
				list.Add(c);
		}
		return list;
	}

	static bool IsA(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			if (t.Name == name)
				return true;
		}
		return false;
	}

	/// <summary>The object at a hierarchy path: its first name is any object's ("Name#N": the N-th of that name, in
	/// hierarchy order), the rest its children's.</summary>
	public static GameObject FindPath(string path)
	{
		string[] parts = path.Split('/');
		string[] first = parts[0].Split('#');
		int n = first.Length > 1 ? int.Parse(first[1]) : 1;
		foreach (Transform start in Host.FindAll<Transform>())
		{
			if (start.gameObject.name != first[0] || (first.Length > 1 && --n > 0))
				continue;
			Transform t = start;
			for (int i = 1; i < parts.Length && t != null; ++i)
			{
				Transform next = null;
				for (int c = 0; c < t.childCount && next == null; ++c)
				{
					if (t.GetChild(c).gameObject.name == parts[i])
						next = t.GetChild(c);
				}
				t = next;
			}
			if (t != null)
				return t.gameObject;
		}
		Console.WriteLine("?? no " + path);
		return null;
	}

	static void Touch(GameObject go, string action, List<string> words)
	{
		if (go == null)
			return;
		if (action == "press")
			UICamera.Press(go);
		else if (action == "release")
			UICamera.Release(go);
		else if (action == "click")
			UICamera.Click(go);
		else if (action == "drag")
			UICamera.Drag(go, new Vector2(float.Parse(words[3]), float.Parse(words[4])));
	}

	/// <summary>The visible panels with the text of their active labels, sprites and sliders.</summary>
	public static string Screen()
	{
		System.Text.StringBuilder text = new System.Text.StringBuilder();
		foreach (IPanel panel in Host.FindAll<IPanel>())
		{
			if (!panel.gameObject.activeInHierarchy || !panel.IsVisible())
				continue;
			text.AppendLine("[" + panel.name + "]");
			Describe(panel.transform, "", text);
		}
		return text.ToString();
	}

	static void Describe(Transform t, string path, System.Text.StringBuilder text)
	{
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			string name = path + child.gameObject.name;
			UILabel label = First<UILabel>(child);
			UISprite sprite = First<UISprite>(child);
			UISlider slider = First<UISlider>(child);
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
				text.AppendLine("  " + name + ": " + label.text.Replace("\n", " / "));
			if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
				text.AppendLine("  " + name + " [" + sprite.spriteName + "]");
			if (slider != null)
				text.AppendLine("  " + name + " = " + slider.value.ToString("0.00"));
			if (First<IPanel>(child) == null)
				Describe(child, name + "/", text);
		}
	}

	static T First<T>(Transform t) where T : Component
	{
		T[] list = t.gameObject.GetComponents<T>();
		return list.Length > 0 ? list[0] : null;
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		Player.Start(args.Length > 0 ? args[0] : null, args.Length > 1 ? args[1] : Scenes.First);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Player.Execute(line))
				break;
		}
	}
}
