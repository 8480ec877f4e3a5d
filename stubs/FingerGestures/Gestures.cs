// Stands in for the FingerGestures plug-in's gestures: the object a gesture started on, and a swipe's direction.
using UnityEngine;

public class Gesture
{
	/// <summary>The object under the finger where the gesture started.</summary>
	public GameObject Selection;
}

public class SwipeGesture : Gesture
{
	public FingerGestures.SwipeDirection Direction;
}

public class TapGesture : Gesture
{
}

public class DragGesture : Gesture
{
}
