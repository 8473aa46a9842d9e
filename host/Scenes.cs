// The game's two scenes, built in code as the engine would load them from the project's scene files:
// scene 0 holds StartupLoad; scene 1 is the game scene. Each object carries the scripts that src/
// finds on it; inspector references that the scene would hold are wired by the field's name (an
// object of that name, or the one component of that type), and objects the scene would hold but
// nothing else names are made here as plain objects named after the field.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public const int HUDLayer = 19;

	public static void BuildStartup()
	{
		new GameObject("StartupLoad").AddComponent<StartupLoad>();
	}

	public static void BuildGame()
	{
		GameObject globalFunctions = Make("GlobalFunctions", null, typeof(GlobalGameControls), typeof(WorldFunctions),
			typeof(CharacterData), typeof(Inventory), typeof(ItemFunctions), typeof(EnemyFunctions), typeof(Crafting),
			typeof(SaveLoad), typeof(MessageText), typeof(InteractionRaycast), typeof(InteractionHandler), typeof(PopUpScroll),
			typeof(Minimap), typeof(WaypointPathfinder), typeof(Cheever));
		GlobalGameControls controls = globalFunctions.GetComponent<GlobalGameControls>();
		controls.generateRandomWorld = true;

		GameObject player = Make("Player", null, typeof(CharacterController), typeof(CharacterMotor), typeof(MouseLook), typeof(CameraSway),
			typeof(PlayerCollision));
		player.tag = "Player";
		player.layer = 9; // the layer the traps, triggers and enemies test for the player
		GameObject mainCamera = Make("Main Camera", player.transform, typeof(Camera), typeof(AudioSource), typeof(AudioListener), typeof(MouseLook));
		mainCamera.tag = "MainCamera";
		// The player turns about y, the camera tilts about x.
		player.GetComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
		mainCamera.GetComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseY;
		mainCamera.transform.localPosition = new Vector3(0, 0.8f, 0);

		GameObject hudCam = Make("HUDCam", null, typeof(Camera));
		hudCam.GetComponent<Camera>().cullingMask = 1 << HUDLayer | 1 << 20;
		hudCam.GetComponent<Camera>().depth = 2;
		// the HUD is flat: the menus' sliders and drags read the mouse's HUD point through ScreenToWorldPoint
		hudCam.GetComponent<Camera>().orthographic = true;
		hudCam.transform.position = new Vector3(0, -1000, 0);
		mainCamera.GetComponent<Camera>().cullingMask = ~(1 << HUDLayer | 1 << 20);

		Make("HUD", hudCam.transform, typeof(KeyboardInterface), typeof(Hints));
		GameObject mainMenu = Make("MainMenu", hudCam.transform, typeof(MainMenu));
		Make("characterCreation", mainMenu.transform, typeof(CharacterCreation), typeof(TextArea));
		Make("pauseMenu", hudCam.transform, typeof(PauseMenu));

		plain.Clear();
		Wire();
		// The options have a back button of their own (the character creation's is named alike).
		Options options = UnityEngine.Object.FindObjectOfType<Options>();
		options.buttonBack = MakeFor("buttonBack", "buttonBack", options.transform);
		// The room generator's test switch is off in the game scene: WorldFunctions calls it per room.
		UnityEngine.Object.FindObjectOfType<MasterRoomGenerator>().doIt = false;
		SceneData.Apply();
		PlaceButtons(hudCam.transform);
		// The main menu's parts hang where they show and hide together.
		MainMenu menu = UnityEngine.Object.FindObjectOfType<MainMenu>();
		menu.pressAnyKeyText.transform.parent = menu.splashText.transform;
		foreach (GameObject button in new[] { menu.buttonNewGame, menu.buttonLoadGame, menu.buttonOptions, menu.buttonQuitToDesktop })
		{
			button.transform.parent = menu.buttonsMenu.transform;
		}
		// The story screen's buttons answer through their script on their base, which shows the continue button.
		StoryScreenButtons storyButtons = menu.storyScreenButtonsBase.AddComponent<StoryScreenButtons>();
		storyButtons.mainMenu = menu;
		storyButtons.hUDCam = hudCam.GetComponent<Camera>();
		menu.btnContinue.transform.parent = menu.storyScreenButtonsBase.transform;
		// The main menu's button labels, as the scene's text shows them.
		menu.buttonNewGame.GetComponent<GUIText>().text = "NEW GAME";
		menu.buttonLoadGame.GetComponent<GUIText>().text = "LOAD GAME";
		menu.buttonOptions.GetComponent<GUIText>().text = "OPTIONS";
		menu.buttonQuitToDesktop.GetComponent<GUIText>().text = "QUIT";
		menu.buttonSurePromptYes.transform.parent = menu.surePrompt.transform;
		menu.buttonSurePromptNo.transform.parent = menu.surePrompt.transform;
		// The main menu's options go back to it; the pause menu's buttons, sure prompt and options are named as the
		// main menu's (so wired to them) but are its own: copies, with their inner references.
		PauseMenu pause = UnityEngine.Object.FindObjectOfType<PauseMenu>();
		foreach (FieldInfo field in typeof(PauseMenu).GetFields())
		{
			if (field.GetValue(pause) is GameObject shared && shared.transform.IsChildOf(menu.transform) && shared.transform.parent != menu.surePrompt.transform)
			{
				GameObject copy = (GameObject)UnityEngine.Object.Instantiate(shared, pause.transform);
				copy.name = shared.name;
				copy.transform.position = shared.transform.position;
				field.SetValue(pause, copy);
			}
		}
		pause.buttonSurePromptYes = pause.surePrompt.transform.Find(menu.buttonSurePromptYes.name).gameObject;
		pause.buttonSurePromptNo = pause.surePrompt.transform.Find(menu.buttonSurePromptNo.name).gameObject;
		pause.gameObject.SetActive(false);
		Options menuOptions = menu.options.GetComponent<Options>();
		menuOptions.isMainMenu = true;
		menuOptions.pauseMenu = menu.gameObject;
		// The name field of the character creation is its text area: typing shows in the entered name.
		CharacterCreation creation = menu.characterCreation.GetComponent<CharacterCreation>();
		TextArea nameArea = menu.characterCreation.GetComponent<TextArea>();
		nameArea.gUIText = creation.enteredNameText;
		nameArea.areaCollider = creation.textAreaCollider.GetComponent<Collider>();
		creation.textAreaCollider.layer = HUDLayer;
		creation.textAreaCollider.transform.position = hudCam.transform.TransformPoint(new Vector3(0, 3, 10));
		// The menus that the main menu raises stand hidden in the scene until then.
		foreach (GameObject panel in new[] { menu.buttonsMenu, menu.buttonsMenuText, menu.surePrompt, menu.options, menu.optionsText,
			menu.characterCreation, menu.characterCreationText, menu.loadGame, menu.loadGameText, menu.storyScreen })
		{
			panel.SetActive(false);
		}
	}

	// A new object with these components, under this parent.
	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
			go.layer = parent.gameObject.layer;
			go.transform.localPosition = Vector3.zero;
		}
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	static HashSet<string> assigned;
	static ILookup<string, string> fieldComponents;

	// Fills the inspector fields of every script in the scene that the code itself never sets.
	public static void Wire()
	{
		assigned ??= new HashSet<string>(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "AssignedFields.txt")));
		fieldComponents ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "FieldComponents.txt"))
			.Select(line => line.Split(' ')).ToLookup(pair => pair[0], pair => pair[1]);
		var done = new HashSet<Component>();
		bool more = true;
		while (more)
		{
			more = false;
			foreach (GameObject go in Engine.AllGameObjects.ToList())
			{
				foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
				{
					if (done.Add(script))
					{
						WireScript(script);
						more = true;
					}
				}
			}
		}
	}

	static void WireScript(MonoBehaviour script)
	{
		Serialization.ApplyDefaults(script);
		Engine.FillPlaceholders(script);
		string typeName = script.GetType().Name;
		foreach (FieldInfo field in Serialization.SerializedFields(script.GetType()))
		{
			Type type = field.FieldType;
			int listLength = fieldComponents[field.Name].Where(c => c.StartsWith("#")).Select(c => int.Parse(c.Substring(1))).FirstOrDefault();
			if (type.IsArray && IsReference(type.GetElementType()) && ((Array)field.GetValue(script)).Length == 0
				&& listLength > 0 && !assigned.Contains(typeName + "." + field.Name))
			{
				// A list of scene objects that the code indexes: plain objects of the kind, as many as it reads.
				Array objects = Array.CreateInstance(type.GetElementType(), listLength);
				for (int i = 0; i < objects.Length; i++)
				{
					GameObject made = MakeFor(field.Name, field.Name + i, script.transform);
					objects.SetValue(ComponentOrObject(made, type.GetElementType()), i);
				}
				field.SetValue(script, objects);
				continue;
			}
			bool reference = IsReference(type);
			if (!reference || (field.GetValue(script) as UnityEngine.Object) != null
				|| assigned.Contains(typeName + "." + field.Name))
			{
				continue;
			}
			GameObject target = FindByName(field.Name);
			if (type == typeof(GameObject) || type == typeof(Transform))
			{
				target ??= ObjectWithComponentOf(field.Name) ?? MakeFor(field.Name, field.Name, script.transform);
				field.SetValue(script, ComponentOrObject(target, type));
				continue;
			}
			Component component = target != null ? target.GetComponent(type) : null;
			if (component == null)
			{
				UnityEngine.Object[] all = UnityEngine.Object.FindObjectsOfType(type);
				component = all.Length == 1 ? (Component)all[0] : null;
			}
			if (component == null && !type.IsAbstract)
			{
				component = (target ?? Make(field.Name, script.transform)).AddComponent(type);
			}
			field.SetValue(script, component);
		}
	}

	// The plain objects made for inspector fields (each carries a sprite, a collider and a text, as the scene's art and labels do).
	static readonly HashSet<GameObject> plain = new HashSet<GameObject>();

	static bool IsReference(Type type)
	{
		return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
	}

	static object ComponentOrObject(GameObject go, Type type)
	{
		if (type == typeof(GameObject))
		{
			return go;
		}
		return go.GetComponent(type) ?? go.AddComponent(type);
	}

	// An object for the field of that name, with the components that the code gets from it.
	static GameObject MakeFor(string field, string name, Transform parent)
	{
		GameObject made = Make(name, parent, typeof(SpriteRenderer), typeof(BoxCollider), typeof(GUIText));
		plain.Add(made);
		foreach (string component in fieldComponents[field].Where(c => !c.StartsWith("#")))
		{
			Type needed = Engine.FindType(component);
			if (needed != null && made.GetComponent(needed) == null)
			{
				made.AddComponent(needed);
			}
		}
		return made;
	}

	// The scene's one object that carries a component the code gets from this field's object.
	static GameObject ObjectWithComponentOf(string field)
	{
		foreach (string component in fieldComponents[field].Where(c => !c.StartsWith("#")))
		{
			Type type = Engine.FindType(component);
			UnityEngine.Object[] all = type != null && typeof(MonoBehaviour).IsAssignableFrom(type) ? UnityEngine.Object.FindObjectsOfType(type) : new UnityEngine.Object[0];
			if (all.Length == 1)
			{
				return ((Component)all[0]).gameObject;
			}
		}
		return null;
	}

	public static GameObject FindByName(string name)
	{
		return Engine.AllGameObjects.FirstOrDefault(go => string.Equals(go.name, name, StringComparison.OrdinalIgnoreCase));
	}

	// Buttons (objects the menus' rays look for on the HUD layers) get a collider and a place of their
	// own in front of the HUD camera, so that a click on one finds that one.
	static void PlaceButtons(Transform hudCam)
	{
		int index = 0;
		foreach (GameObject go in Engine.AllGameObjects.ToList())
		{
			string name = go.name.ToLowerInvariant();
			if (!(name.StartsWith("button") || name.StartsWith("bt") || name.Contains("btn") || name.StartsWith("checkbox") && !name.StartsWith("checkboxx")) || !plain.Contains(go))
			{
				continue;
			}
			go.layer = HUDLayer;
			go.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
			go.transform.position = hudCam.TransformPoint(new Vector3(-7.5f + index % 16, -4 + index / 16 * 0.8f, 10));
			index++;
		}
	}
}
