// Stands in for the FingerGestures plug-in: gesture events, raised here by the host (swipes and taps) instead of touches.
using System;
using UnityEngine;

public static class FingerGestures
{
	public enum SwipeDirection
	{
		Right,
		Left,
		Up,
		Down
	}

	public static event Action<Gesture> OnGestureEvent;

	/// <summary>Raises a swipe in that direction that starts on startObject.</summary>
	public static void RaiseSwipe(GameObject startObject, SwipeDirection direction)
	{
		SwipeGesture gesture = new SwipeGesture();
		gesture.Direction = direction;
		gesture.Selection = startObject;
		if (OnGestureEvent != null)
		{
			OnGestureEvent(gesture);
		}
	}

	/// <summary>Raises a tap on the object under the finger.</summary>
	public static void RaiseTap(GameObject selection)
	{
		TapGesture gesture = new TapGesture();
		gesture.Selection = selection;
		if (OnGestureEvent != null)
		{
			OnGestureEvent(gesture);
		}
	}
}
