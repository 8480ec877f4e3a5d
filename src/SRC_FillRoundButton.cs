using UnityEngine;
using System.Collections;

/// <summary>
/// Fill up the round button texture as the time goes on
/// </summary>
public class SRC_FillRoundButton : MonoBehaviour {
	public Animation anim;
	public UIFilledSprite attackCircle;
	public UIFilledSprite defendCircle;
	public float delta;
	public float seconds;

	private HudBossBattle.ESequenceType m_eType;

	void OnPress(){
	}

    /// <summary>
    /// Fill the round button texture from empty to full
    /// </summary>
	public void FillButton(){
		// Both circles are cleared, but only the one for the current sequence type is filled
		// again.
		attackCircle.fillAmount = 0;
		defendCircle.fillAmount = 0;
		StartCoroutine(CircleFill());
	}

    /// <summary>
    /// Set current boss battle sequence(if you are defending or attacking)
    /// </summary>
    /// <param name="type">boss battle sequence</param>
	public void SetSequenceType(HudBossBattle.ESequenceType type){
		m_eType = type;
	}

	IEnumerator CircleFill(){
		if (m_eType == HudBossBattle.ESequenceType.eAttacking){
			// fillAmount rises by delta every seconds; delta 0.1 with seconds 0.05 fills in about
			// 0.5s. A delta of 0 or less never ends the loop.
			while (attackCircle.fillAmount < 1.0f){
				attackCircle.fillAmount += delta;	//fill step
				yield return new WaitForSeconds(seconds);
			}
		}else if (m_eType == HudBossBattle.ESequenceType.eDefense){
			while (defendCircle.fillAmount < 1.0f){
				defendCircle.fillAmount += delta;	//fill step
				yield return new WaitForSeconds(seconds);
			}
		}
	}
}
