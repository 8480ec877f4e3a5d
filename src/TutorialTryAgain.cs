/*
 * Singleton holding tutorial retry objects: Activate shows the retry message, and
 * DeactivateDefaultTutorialMessages hides the default message group.
 */
using UnityEngine;

public class TutorialTryAgain : MonoSingleton<TutorialTryAgain> 
{
	public GameObject tutorial_message = null;
	public bool BossBattleDeath = false; 
	public GameObject defaultTutorialMessages;
	public float timer = 3.0f;

	public void Activate()
	{
		tutorial_message.SetActive(true);
	}

	public void DeactivateDefaultTutorialMessages()
	{
		defaultTutorialMessages.SetActive(false);
	}
}
