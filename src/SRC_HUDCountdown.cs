using UnityEngine;

/// <summary>
/// System clock according to animation in boss battle.
/// </summary>
public class SRC_HUDCountdown : MonoSingleton<SRC_HUDCountdown> {
	public GameObject countdown;
	public Animation anim;

	float m_Timer;
	public GameObject count1;
	public GameObject count2;
	public GameObject count3;

	public GameObject blockCollider;

	void Awake(){
		blockCollider.SetActive(false);
		count1.SetActive(false);
		count2.SetActive(false);
		count3.SetActive(false);
	}

    /// <summary>
    /// Play the boss battle countdown animation and block input while it runs.
    /// </summary>
	public void CountdownAnim()
	{
		// Blocks input while the countdown plays; Update clears it.
		blockCollider.SetActive(true);
		count1.SetActive(true);
		count2.SetActive(true);
		count3.SetActive(true);
		// Real time is used so the three seconds still pass while timeScale is 0.
		m_Timer = Time.realtimeSinceStartup;
		ActiveAnimation.Play(anim, "HUD_Countdown", AnimationOrTween.Direction.Forward);
	}

	void Update()
	{
		// Runs every frame once the 3s have passed, repeating the unpause each frame; before the
		// first CountdownAnim m_Timer is 0, so this fires 3s after startup.
		if (Time.realtimeSinceStartup > m_Timer + 3.0f)
		{
			countdown.SetActive(false);
			blockCollider.SetActive(false);
			Time.timeScale = 1.0f;
			// Volume is restored only when coming out of a pause.
			if (GameLogic.Instance != null && GameLogic.Instance.Paused)
			{
				AudioListener.volume = GameLogic.Instance.GlobalVolume;
			}
			// This line has no null guard on GameLogic.Instance, unlike the check above.
			GameLogic.Instance.Paused = false;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}
}
