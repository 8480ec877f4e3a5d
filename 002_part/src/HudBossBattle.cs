using UnityEngine;

/// <summary>
/// The boss battle HUD; the fill buttons follow its sequence type.
/// </summary>
public class HudBossBattle : MonoBehaviour
{
	public enum ESequenceType
	{
		eAttacking,
		eDefense,
	};
}
