using UnityEngine;

namespace com.sellaria
{
	/// <summary>
	/// Receives the gestures the InputManager hands on.
	/// </summary>
	public interface IInputListener
	{
		void OnDrag(DragGesture gesture, Vector2 vNormalizedDistance, GameObject startDrag);
		void OnTilt(Vector3 vTilt);
		void OnTap(TapGesture gesture, GameObject startTap);
		void OnSwipe(SwipeGesture gesture, GameObject startSwipe);
	}
}
