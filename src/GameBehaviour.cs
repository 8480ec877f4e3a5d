using UnityEngine;

public class GameBehaviour : MonoBehaviour
{
	/// <summary>
	/// While a level's objective screen shows, the endless track adds no pieces.
	/// </summary>
	public static bool isObjectiveScreenOn = false;
}
