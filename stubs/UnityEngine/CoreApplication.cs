// Part of the plain stand-in for the Unity engine: Application's scene loading (the rest of Application is in Application.cs).
namespace UnityEngine
{
	public static partial class Application
	{
		public static string loadedLevelName { get { return Engine.s_level; } }
		public static bool isLoadingLevel { get { return Engine.s_pendingLevel != null; } }

		public static void LoadLevel(string name) { Engine.s_pendingLevel = name; }

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			Engine.s_pendingLevel = levelName;
			AsyncOperation op = new AsyncOperation(false);
			Engine.s_pendingOps.Add(op);
			return op;
		}
	}
}
