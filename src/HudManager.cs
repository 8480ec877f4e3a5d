using UnityEngine;

/// <summary>
/// The in-run HUD's screens, set in the inspector, that pause, resume and the second chance show and hide.
/// </summary>
public class HudManager : MonoSingleton<HudManager>
{
	public GameObject countdown;
	public GameObject guiPause;
	public GameObject guiBossBattle;
	public GameObject guiTutorials;
	public GameObject guiHud;
	public GameObject guiSecondChance;
}
