// Stands in for Unity's Application (device and platform part) and its enums, as on an Android device.
namespace UnityEngine
{
	public static partial class Application
	{
		public static bool isEditor { get { return false; } }

		public static NetworkReachability internetReachability
		{
			get { return Engine.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		public static SystemLanguage systemLanguage { get { return Engine.SystemLanguage; } }

		public static void OpenURL(string url)
		{
			Engine.OpenedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
			Debug.Log("Application.Quit");
		}
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		English = 10, French = 14, Russian = 30
	}
}
