/*
 * Drives the boss battle tutorial messages and waits for the swipe the tutorial asks for. Start
 * registers it with the input manager, PlayMsg shows a message, plays its animation and enables
 * area gestures, and OnFinished swaps FightMsg for IntroMsg when that animation ends. A rightward
 * swipe that starts under a slider element hides SwipeMsg and clears ShowTutorial.
 */
using UnityEngine;

public class TutorialBossBattle : MonoSingleton<TutorialBossBattle> , com.sellaria.IInputListener
{
	public GameObject FightMsg = null;
	public GameObject IntroMsg = null;
	public GameObject AttackMsg = null;
	public GameObject DefendMsg;
	public GameObject TapMsg;
	public GameObject TapMsg2;
	public GameObject SwipeMsg;
	
	public UIWidget SwipeBase;
	public bool ShowTutorial = true;
	
	// Use this for initialization
	void Start ()
	{
        MonoSingleton<com.sellaria.InputManager>.Instance.AddListener(this);
	}
	public void PlayMsg(GameObject msg)
	{
		msg.SetActive(true);
		ActiveAnimation anim = ActiveAnimation.Play(msg.GetComponent<Animation>(), AnimationOrTween.Direction.Forward);
		// The finish callback always goes to OnFinished on this object, whichever message was
		// played, so every PlayMsg ends by hiding FightMsg and showing IntroMsg.
		anim.callWhenFinished = "OnFinished";
		anim.eventReceiver = gameObject;
		// Area gestures are enabled even when SwipeBase is unassigned; only the widget
		// registration is skipped.
		if (SwipeBase)
		    MonoSingleton<com.sellaria.InputManager>.Instance.AddAreaGestureWidget(SwipeBase);
        MonoSingleton<com.sellaria.InputManager>.Instance.EnableAreaGesture(true);
	}
	
	public void OnFinished()
	{
		FightMsg.SetActive(false);
		IntroMsg.SetActive(true);
		ActiveAnimation.Play(IntroMsg.GetComponent<Animation>(), AnimationOrTween.Direction.Forward);
	}
	
    public void OnSwipe(SwipeGesture gesture, GameObject startSwipe)
    {
		if (gesture.Direction == FingerGestures.SwipeDirection.Right && startSwipe != null)
		{
			UICutlassElement uiElement = startSwipe.transform.parent.gameObject.GetComponent<UICutlassElement>();
            if (uiElement != null && uiElement.m_Type == UICutlassElement.EElementType.eSlider)
            {
				SwipeMsg.SetActive(false);
				ShowTutorial = false;
            }
		}
		
    }

    public void OnTap(TapGesture gesture, GameObject startTap)
    {

    }

    public void OnTilt(Vector3 vTilt)
    {
    }

    public void OnDrag(DragGesture gesture, Vector2 vNormalizedDistance, GameObject startDrag)
    {
    }
}
