/*
 * Drives the tutorial widget's message sequence and its swipe exit with timed waits and raised
 * swipes. It checks when each message is shown and which swipe closes the tutorial.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The menu and HUD widgets' jobs, each driven by taps, frames and swipes as the host delivers them.
/// </summary>
public class WidgetJobsTests : EngineTest
{
	/// <summary>
	/// Gives each message an Animation whose clip is named after it, so playing can be checked.
	/// </summary>
	private static GameObject Message(string strName)
	{
		Animation anim = Make<Animation>(strName);
		anim.clip = new AnimationClip { name = strName };
		return anim.gameObject;
	}

	[Fact]
	public void TutorialBossBattle_PlaysMessagesAndEndsOnARightSwipeOnASlider()
	{
		Make<com.sellaria.InputManager>("InputManager");
		TutorialBossBattle tutorial = Make<TutorialBossBattle>("Tutorial");
		tutorial.FightMsg = Message("Fight");
		tutorial.IntroMsg = Message("Intro");
		tutorial.IntroMsg.SetActive(false);
		tutorial.AttackMsg = Message("Attack");
		tutorial.AttackMsg.SetActive(false);
		tutorial.SwipeMsg = new GameObject("Swipe");
		tutorial.SwipeBase = Make<UIWidget>("SwipeBase");
		UICutlassElement slider = Make<UICutlassElement>("Slider", tutorial.SwipeBase.transform);
		slider.m_Type = UICutlassElement.EElementType.eSlider;
		GameObject handle = new GameObject("Handle");
		handle.transform.parent = slider.transform;
		// One frame lets the new components start before the test calls into them.
		Frames(1);

		tutorial.PlayMsg(tutorial.AttackMsg);
		Assert.True(tutorial.AttackMsg.GetComponent<Animation>().isPlaying);
		// At 0.9 s the fight message is up; by 1.2 s it is gone and the intro is playing.
		Wait(0.9f);
		Assert.True(tutorial.FightMsg.activeSelf);
		Wait(0.3f);
		Assert.False(tutorial.FightMsg.activeSelf);
		Assert.True(tutorial.IntroMsg.activeSelf);
		Assert.True(tutorial.IntroMsg.GetComponent<Animation>().isPlaying);

		// A left swipe on the handle, or a swipe on the slider itself, leaves the tutorial open;
		// only a right swipe on the handle ends it.
		FingerGestures.RaiseSwipe(handle, FingerGestures.SwipeDirection.Left);
		FingerGestures.RaiseSwipe(slider.gameObject, FingerGestures.SwipeDirection.Right);
		Assert.True(tutorial.ShowTutorial);
		FingerGestures.RaiseSwipe(handle, FingerGestures.SwipeDirection.Right);
		Assert.False(tutorial.ShowTutorial);
		Assert.False(tutorial.SwipeMsg.activeSelf);
	}
}
