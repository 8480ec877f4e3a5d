using UnityEngine;

/* -------------------------------------------------------------
 * - Notifications button, controls the way the menu hides the -
 * - notifications area so it is not cluttered in all screens. -
 * ------------------------------------------------------------ */
public class SRC_NotificationsButton : MonoBehaviour
{
	//the animation that will play when the area needs to be shown or hidden
	public Animation anim;
	//bool to identify if the notifications area is opened or not.
	private bool opened;

	/// <summary>
	/// On startup sets the notifications area as opened.
	/// </summary>
	void Start ()
    {
		opened = true;
	}

	/// <summary>
	/// Function called when the button is pressed.
	/// </summary>
	void OnClick ()
    {
		if(opened){
			ActiveAnimation.Play(anim, "Notifications", AnimationOrTween.Direction.Forward);
			opened = false;
		} else {
			ActiveAnimation.Play(anim, "Notifications", AnimationOrTween.Direction.Reverse);
			opened = true;
		}
	}
}
