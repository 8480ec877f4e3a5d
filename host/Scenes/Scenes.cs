using UnityEngine;

namespace Host
{
	/// <summary>
	/// A builder for each scene name the scripts load: just the objects, components, inspector values and names they look up.
	/// </summary>
	public static partial class Scenes
	{
		public static readonly string[] StoryLevels =
		{
			"NovaPrime_Ranger_L1", "NovaPrime_Ranger_L2", "NovaPrime_Ranger_L3", "NovaPrime_Ranger_LBonus1",
			"NovaPrime_City_L1", "NovaPrime_City_L2", "NovaPrime_City_L3", "NovaPrime_City_LBonus1",
			"Nova_Tangredi_L1", "Nova_Tangredi_L2", "Nova_Tangredi_L3", "Nova_Tangredi_LBonus1",
			"Iphitos_Wildland_L1", "Iphitos_Wildland_L2", "Iphitos_Wildland_L3", "Iphitos_Wildland_LBonus1",
			"Iphitos_lab_L1", "Iphitos_lab_L2", "Iphitos_lab_L3", "Iphitos_lab_LBonus1",
		};

		public static readonly string[] MarathonLevels =
		{
			"Endless_AllEnv", "Nova Prime_Ranger_T", "Nova Prime_City", "Nova Prime_Tangredi_J", "Iphitos_Wildlands", "Iphitos_Research_Facility",
		};

		public static void RegisterAll()
		{
			Engine.RegisterScene("splash", BuildSplash);
			foreach (string strLevel in StoryLevels)
			{
				string strName = strLevel;
				Engine.RegisterScene(strName, () => BuildLevel(strName));
			}
			foreach (string strLevel in MarathonLevels)
			{
				string strName = strLevel;
				Engine.RegisterScene(strName, () => BuildLevel(strName));
			}
		}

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

		public static void BuildSplash()
		{
			Obj("SplashScreen").AddComponent<SplashScreen>();
		}

		public static void BuildLevel(string strLevel)
		{
			BuildCameraRig();
		}

		/// <summary>
		/// The level scenes' camera rig: main and skybox cameras, the skybox that follows them, the fps and display texts.
		/// </summary>
		public static void BuildCameraRig()
		{
			GameObject mainCamera = Obj("Main Camera");
			mainCamera.tag = "MainCamera";
			Add<Camera>(mainCamera);
			Camera skyboxCamera = Add<Camera>(Obj("Skybox Camera"));
			GameObject skybox = Obj("Skybox_HUD");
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
