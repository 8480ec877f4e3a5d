// Stands in for the PlayHaven plug-in's content requester on an ad object: on RequestPlayHavenContent it asks the manager for its placement.
using UnityEngine;

namespace PlayHaven
{
	public class PlayHavenContentRequester : MonoBehaviour
	{
		public string placement = string.Empty;

		void RequestPlayHavenContent()
		{
			PlayHavenManager.instance.ContentRequest(placement);
		}
	}
}
