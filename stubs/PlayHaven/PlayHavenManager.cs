// Stands in for the PlayHaven ads plug-in's manager: made on first use, content requests are logged.
using UnityEngine;

namespace PlayHaven
{
	public class PlayHavenManager : MonoBehaviour
	{
		static PlayHavenManager s_instance;

		/// <summary>The badge text of the notifications waiting; empty when there are none.</summary>
		public string Badge = string.Empty;

		public static PlayHavenManager instance
		{
			get
			{
				if (s_instance == null)
				{
					GameObject go = new GameObject("PlayHavenManager");
					DontDestroyOnLoad(go);
					s_instance = go.AddComponent<PlayHavenManager>();
				}
				return s_instance;
			}
		}

		public void ContentRequest(string placement)
		{
			ContentRequest(placement, false);
		}

		public void ContentRequest(string placement, bool showsOverlayImmediately)
		{
			Debug.Log("PlayHaven content request " + placement + (showsOverlayImmediately ? " (overlay)" : string.Empty));
		}
	}
}
