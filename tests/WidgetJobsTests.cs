using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu and HUD widgets' jobs, each driven by taps, frames and swipes as the host delivers them.
/// </summary>
public class WidgetJobsTests : EngineTest
{
	private static T Button<T>(string strName) where T : Component
	{
		T button = Make<T>(strName);
		button.gameObject.AddComponent<BoxCollider>();
		return button;
	}

	[Fact]
	public void Buttons_ApplyTheirActionOnTheirTrigger()
	{
		UILabel label = Make<UILabel>("Label");
		BoxCollider col = Make<BoxCollider>("Col");
		GameObject obj = new GameObject("Obj");
		SRC_Buttons toggle = Button<SRC_Buttons>("Toggle");
		toggle.behaviors = new Behaviour[] { label };
		toggle.colliders = new Collider[] { col };
		toggle.objects = new GameObject[] { obj };
		toggle.action = SRC_Buttons.Action.Toggle;

		UICamera.Tap(toggle.gameObject);
		Assert.False(label.enabled);
		Assert.False(col.enabled);
		Assert.False(obj.activeSelf);
		UICamera.Tap(toggle.gameObject);
		Assert.True(label.enabled && col.enabled && obj.activeSelf);

		SRC_Buttons press = Button<SRC_Buttons>("Press");
		press.objects = new GameObject[] { obj };
		press.action = SRC_Buttons.Action.Disable;
		press.trigger = SRC_Buttons.Trigger.OnPress;
		UICamera.Tap(press.gameObject);
		Assert.False(obj.activeSelf);

		SRC_Buttons hoverOut = Button<SRC_Buttons>("HoverOut");
		hoverOut.objects = new GameObject[] { obj };
		hoverOut.action = SRC_Buttons.Action.Enable;
		hoverOut.trigger = SRC_Buttons.Trigger.OnMouseOut;
		hoverOut.SendMessage("OnHover", true);
		Assert.False(obj.activeSelf);
		hoverOut.SendMessage("OnHover", false);
		Assert.True(obj.activeSelf);
	}

	[Fact]
	public void StoreTabs_ShowTheirPanelAndHideTheOthers()
	{
		GameObject a = new GameObject("A"), b = new GameObject("B"), c = new GameObject("C"), d = new GameObject("D");
		b.SetActive(false);
		SRC_StoreTabs tab = Button<SRC_StoreTabs>("Tab");
		tab.ShowPanel1 = b;
		tab.HidePanel1 = a;
		tab.HidePanel2 = c;
		tab.HidePanel3 = d;
		UICamera.Tap(tab.gameObject);
		Assert.True(b.activeSelf);
		Assert.False(a.activeSelf || c.activeSelf || d.activeSelf);
	}

	[Fact]
	public void CenterOnObject_SpringsThePanelToTheClickedObject()
	{
		UIDraggablePanel panel = Make<UIDraggablePanel>("Panel");
		SRC_CenterOnObject item = Button<SRC_CenterOnObject>("Item");
		item.transform.parent = panel.transform;
		item.transform.localPosition = new Vector3(300f, -40f, 0f);
		item.dragPanel = panel;

		UICamera.Tap(item.gameObject);
		Wait(2f);
		Assert.True((panel.transform.localPosition - new Vector3(-300f, 40f, 0f)).magnitude < 0.01f);
		Assert.True(item.transform.position.magnitude < 0.01f);
	}

	[Fact]
	public void RotateLoop_TurnsForEverWhilePaused()
	{
		SCR_RotateLoop rotate = Make<SCR_RotateLoop>("Wheel");
		rotate.z_angle = 1;
		rotate.speed = 360;
		Time.timeScale = 0f;

		Frames(1);
		Wait(0.25f);
		Assert.InRange(rotate.transform.eulerAngles.z, 70f, 110f);
		Wait(1.5f);
		Assert.InRange(rotate.transform.eulerAngles.z, 240f, 300f);
	}

	[Fact]
	public void SpriteMatchTextLenght_FitsTheSpriteToTheLines()
	{
		SRC_SpriteMatchTextLenght match = Make<SRC_SpriteMatchTextLenght>("Match");
		match.textToMatch = Make<UILabel>("Text");
		match.textToMatch.transform.localScale = new Vector3(20f, 20f, 1f);
		match.textToMatch.text = "one\ntwo\nthree";
		match.slicedTexture = Make<UISprite>("Back");
		match.yOffset = 10f;

		Frames(1);
		Assert.Equal(70f, match.slicedTexture.transform.localScale.y);
	}

	[Fact]
	public void FillButtons_FillTheSpriteOfTheSequenceType()
	{
		SRC_FillRoundButton round = Make<SRC_FillRoundButton>("Round");
		round.attackCircle = Make<UIFilledSprite>("Attack", round.transform);
		round.defendCircle = Make<UIFilledSprite>("Defend", round.transform);
		round.delta = 0.25f;
		round.seconds = 0.1f;
		round.SetSequenceType(HudBossBattle.ESequenceType.eAttacking);
		SRC_FillSwipeButton swipe = Make<SRC_FillSwipeButton>("Swipe");
		swipe.attackTexture = Make<UIFilledSprite>("Attack", swipe.transform);
		swipe.defendTexture = Make<UIFilledSprite>("Defend", swipe.transform);
		swipe.delta = 0.25f;
		swipe.seconds = 0.1f;
		swipe.SetSequenceType(HudBossBattle.ESequenceType.eDefense);

		round.FillButton();
		swipe.FillButton();
		Frames(1);
		Assert.InRange(round.attackCircle.fillAmount, 0.2f, 0.6f);
		Assert.Equal(0f, round.defendCircle.fillAmount);
		Wait(1f);
		Assert.Equal(1f, round.attackCircle.fillAmount);
		Assert.Equal(0f, round.defendCircle.fillAmount);
		Assert.Equal(1f, swipe.defendTexture.fillAmount);
		Assert.Equal(0f, swipe.attackTexture.fillAmount);
	}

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
		Frames(1);

		tutorial.PlayMsg(tutorial.AttackMsg);
		Assert.True(tutorial.AttackMsg.GetComponent<Animation>().isPlaying);
		Wait(0.9f);
		Assert.True(tutorial.FightMsg.activeSelf);
		Wait(0.3f);
		Assert.False(tutorial.FightMsg.activeSelf);
		Assert.True(tutorial.IntroMsg.activeSelf);
		Assert.True(tutorial.IntroMsg.GetComponent<Animation>().isPlaying);

		FingerGestures.RaiseSwipe(handle, FingerGestures.SwipeDirection.Left);
		FingerGestures.RaiseSwipe(slider.gameObject, FingerGestures.SwipeDirection.Right);
		Assert.True(tutorial.ShowTutorial);
		FingerGestures.RaiseSwipe(handle, FingerGestures.SwipeDirection.Right);
		Assert.False(tutorial.ShowTutorial);
		Assert.False(tutorial.SwipeMsg.activeSelf);
	}

	[Fact]
	public void ResolutionSwitching_TakesTheSDOrHDAtlas()
	{
		UIAtlas sd = Make<UIAtlas>("Menu_SD"), hd = Make<UIAtlas>("Hud_HD");
		Engine.RegisterResource("GUI/Atlas/Menu_SD", sd);
		Engine.RegisterResource("GUI/Atlas/Hud_HD", hd);
		UIAtlas menu = Make<UIAtlas>("Menu"), hud = Make<UIAtlas>("Hud");
		FieldInfo atlases = typeof(ResolutionSwitching).GetField("_referenceAtlases", BindingFlags.NonPublic | BindingFlags.Instance);

		Engine.IsSD = true;
		Engine.Build(() => atlases.SetValue(Make<ResolutionSwitching>("SD"), new List<UIAtlas> { menu }));
		Engine.IsSD = false;
		Engine.Build(() => atlases.SetValue(Make<ResolutionSwitching>("HD"), new List<UIAtlas> { hud }));
		Assert.Same(sd, menu.replacement);
		Assert.Same(hd, hud.replacement);
	}
}
