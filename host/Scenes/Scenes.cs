/*
 * Registers one builder for each scene name and supplies the small helpers those builders share.
 * RegisterAll binds the fixed names, both tally variants and every story and marathon level to a
 * lambda. Each level builder adds the camera rig first and then the run. The menu builder creates
 * every screen object once in a MenuParts and points both MainMenu and MenusGOHelper at those
 * objects. Only then does it hand the parts to the per-screen builders. The helpers build on each
 * other: Click builds on Button and Loc builds on Label, so a localized label also carries a
 * UILabel.
 */
using UnityEngine;

namespace Host
{
	/// <summary>
	/// A builder for each scene name the scripts load: just the objects, components, inspector values and names they look up.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>
		/// Each entry is registered under its exact string and passed unchanged to BuildLevel. The
		/// names come four per area: three numbered levels and one bonus level.
		/// </summary>
		public static readonly string[] StoryLevels =
		{
			"NovaPrime_Ranger_L1", "NovaPrime_Ranger_L2", "NovaPrime_Ranger_L3", "NovaPrime_Ranger_LBonus1",
			"NovaPrime_City_L1", "NovaPrime_City_L2", "NovaPrime_City_L3", "NovaPrime_City_LBonus1",
			"Nova_Tangredi_L1", "Nova_Tangredi_L2", "Nova_Tangredi_L3", "Nova_Tangredi_LBonus1",
			"Iphitos_Wildland_L1", "Iphitos_Wildland_L2", "Iphitos_Wildland_L3", "Iphitos_Wildland_LBonus1",
			"Iphitos_lab_L1", "Iphitos_lab_L2", "Iphitos_lab_L3", "Iphitos_lab_LBonus1",
		};

		/// <summary>
		/// Unlike the story names, some of these contain a space; they are registered and passed
		/// exactly as written.
		/// </summary>
		public static readonly string[] MarathonLevels =
		{
			"Endless_AllEnv", "Nova Prime_Ranger_T", "Nova Prime_City", "Nova Prime_Tangredi_J", "Iphitos_Wildlands", "Iphitos_Research_Facility",
		};

		public static void RegisterAll()
		{
			Engine.RegisterScene("splash", () => BuildSplash());
			Engine.RegisterScene("loading", () => BuildLoading());
			Engine.RegisterScene("menu", BuildMenu);
			// Both tally scenes share BuildTally, and the flag is the only difference: true for
			// the tutorial variant.
			Engine.RegisterScene("tally", () => BuildTally(false));
			Engine.RegisterScene("tally_tutorial", () => BuildTally(true));
			foreach (string strLevel in StoryLevels)
			{
				// Each lambda captures its own local copy, so every registered scene builds its
				// own level name.
				string strName = strLevel;
				Engine.RegisterScene(strName, () => BuildLevel(strName));
			}
			foreach (string strLevel in MarathonLevels)
			{
				string strName = strLevel;
				Engine.RegisterScene(strName, () => BuildLevel(strName));
			}
		}

		/// <summary>
		/// With no parent the object sits at the scene root. With a parent it is attached by
		/// setting transform.parent, which keeps its world position.
		/// </summary>
		public static GameObject Obj(string strName, GameObject parent = null)
		{
			GameObject go = new GameObject(strName);
			if (parent != null)
			{
				go.transform.parent = parent.transform;
			}
			return go;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		/// <summary>
		/// A tappable object: a tap needs an enabled collider.
		/// </summary>
		static GameObject Button(string strName, GameObject parent)
		{
			GameObject go = Obj(strName, parent);
			Add<BoxCollider>(go);
			return go;
		}

		static GameObject Click(string strName, GameObject parent, EUIButtonFunctions eFunction, string strParameter = "")
		{
			// Built on Button, so the clickable object also gets the collider a tap needs. The
			// parameter defaults to empty for functions that take none.
			UIButtonOnClick click = Add<UIButtonOnClick>(Button(strName, parent));
			click.function = eFunction;
			click.parameter = strParameter;
			return click.gameObject;
		}

		static void ShowHide(GameObject button, GameObject show, GameObject hide)
		{
			SRC_ShowAndHide showHide = Add<SRC_ShowAndHide>(button);
			// Both arrays are replaced rather than appended to, so the button shows exactly one
			// object and hides exactly one.
			showHide.ShowItems = new GameObject[] { show };
			showHide.HideItems = new GameObject[] { hide };
		}

		static UILabel Label(string strName, GameObject parent, string strText = "")
		{
			UILabel label = Add<UILabel>(Obj(strName, parent));
			// The text defaults to empty when none is given.
			label.text = strText;
			return label;
		}

		static UILocalize Loc(string strName, GameObject parent, string strKey = null)
		{
			// UILocalize goes on the same object as the new UILabel. The key stays null when no
			// key is passed.
			UILocalize loc = Add<UILocalize>(Label(strName, parent).gameObject);
			loc.key = strKey;
			return loc;
		}

		static GameObject Hidden(string strName, GameObject parent)
		{
			GameObject go = Obj(strName, parent);
			// Deactivated right after creation, so the object and any children added under it
			// start inactive.
			go.SetActive(false);
			return go;
		}

		/// <summary>
		/// A blank prefab registered for its resource path, built outside the scene.
		/// </summary>
		static GameObject Prefab(string strPath, System.Action<GameObject> build = null)
		{
			// The prefab is named after the last path segment, so "UI/Popups/Fail" gives "Fail". A
			// path with no '/' makes LastIndexOf return -1, so the whole path becomes the name.
			GameObject go = Engine.NewPrefab(strPath.Substring(strPath.LastIndexOf('/') + 1));
			if (build != null)
			{
				build(go);
			}
			// The build callback runs first, so the object is filled in before it is registered
			// under its full path.
			Engine.RegisterResource(strPath, go);
			return go;
		}

		/// <summary>
		/// The menu scene's screens, made here so that each part of the menu can hang its objects under them.
		/// </summary>
		public class MenuParts
		{
			public GameObject UIRoot;
			public SRC_MainMenu MainMenu;
			public MenusGOHelper Menus;
		}

		public static void BuildMenu()
		{
			MenuParts parts = new MenuParts();
			parts.UIRoot = Obj("UI Root");
			parts.MainMenu = Add<SRC_MainMenu>(Obj("MainMenu", parts.UIRoot));
			// The screens are siblings under UI Root, not children of the MainMenu object.
			parts.MainMenu.mainMenu = Obj("Main Menu", parts.UIRoot);
			parts.MainMenu.storyMode = Obj("Story Mode", parts.UIRoot);
			parts.MainMenu.charSelection = Obj("Character Selection", parts.UIRoot);
			parts.MainMenu.endlessMode = Obj("Endless Mode", parts.UIRoot);
			parts.MainMenu.rangerHQ = Obj("Ranger HQ", parts.UIRoot);
			parts.MainMenu.store = Obj("Store", parts.UIRoot);
			parts.MainMenu.configuration = Obj("Configuration", parts.UIRoot);
			// This screen alone starts inactive; the other screens are active when created.
			parts.MainMenu.facebook = Hidden("Facebook", parts.UIRoot);
			parts.Menus = Add<MenusGOHelper>(Obj("MenusGOHelper", parts.UIRoot));
			// MenusGOHelper gets the very same GameObjects as MainMenu, not copies, so both
			// components act on one object per screen.
			parts.Menus.MarathonModeMenu = parts.MainMenu.endlessMode;
			parts.Menus.StoreMenu = parts.MainMenu.store;
			parts.Menus.StoryModeMenu = parts.MainMenu.storyMode;
			// Every screen object must exist before these calls, because each part builder reaches
			// into parts for its parent objects.
			BuildMainMenu(parts);
			BuildStoreMenu(parts);
			BuildStoryMenu(parts);
			BuildFacebookMenu(parts);
		}

		public static void BuildLevel(string strLevel)
		{
			// The rig comes first, so the run is built in a scene that already has the tagged main
			// camera.
			BuildCameraRig();
			BuildRun(strLevel);
		}

		// Each part of the game's scenes, in its own file.
		static partial void BuildSplash();
		static partial void BuildLoading();
		static partial void BuildMainMenu(MenuParts parts);
		static partial void BuildStoreMenu(MenuParts parts);
		static partial void BuildStoryMenu(MenuParts parts);
		static partial void BuildFacebookMenu(MenuParts parts);
		static partial void BuildRun(string strLevel);
		static partial void BuildTally(bool bTutorial);
		static partial void BuildTallyFacebook(GameObject uiRoot);

		/// <summary>
		/// The level scenes' camera rig: main and skybox cameras, the skybox that follows them, the fps and display texts.
		/// </summary>
		public static void BuildCameraRig()
		{
			GameObject mainCamera = Obj("Main Camera");
			// Camera.main looks cameras up by this tag.
			mainCamera.tag = "MainCamera";
			Add<Camera>(mainCamera);
			Camera skyboxCamera = Add<Camera>(Obj("Skybox Camera"));
			GameObject skybox = Obj("Skybox_HUD");
			// One skybox object holds both links: to the main camera's transform and to the skybox
			// camera.
			Add<CameraRotationSync>(skybox).mainCamera = mainCamera.transform;
			Add<FakeSkybox>(skybox).cameraSkybox = skyboxCamera;
			GameObject fpsText = Obj("FPS");
			Add<GUIText>(fpsText);
			Add<fps>(fpsText);
			GameObject displayText = Obj("DisplayInfo");
			Add<GUIText>(displayText);
			Add<AndroidDisplayInfo>(displayText);
		}
	}
}
