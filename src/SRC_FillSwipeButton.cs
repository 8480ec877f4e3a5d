/*
 * Fills the attack or defend texture from zero by delta every seconds, chosen by the sequence type
 * set beforehand. Any other type fills nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SRC_FillSwipeButton : MonoBehaviour {
	public Animation anim;
	public UIFilledSprite attackTexture;
	public UIFilledSprite defendTexture;
	public float delta;
	public float seconds;

	private HudBossBattle.ESequenceType m_eType;

	public void FillButton(){
		attackTexture.fillAmount = 0;
		defendTexture.fillAmount = 0;
		StartCoroutine(TextureFill());
	}

	public void SetSequenceType(HudBossBattle.ESequenceType type){
		m_eType = type;
	}

	/// <summary>
	/// With delta 0.25 and seconds 0.25, the texture is full after four steps, about one second of
	/// scaled time.
	/// </summary>
	IEnumerator TextureFill(){
		if (m_eType == HudBossBattle.ESequenceType.eAttacking){
			while (attackTexture.fillAmount < 1.0f){
				attackTexture.fillAmount += delta;	//fill step
				yield return new WaitForSeconds(seconds);
			}
		}else if (m_eType == HudBossBattle.ESequenceType.eDefense){
			while (defendTexture.fillAmount < 1.0f){
				defendTexture.fillAmount += delta;	//fill step
				yield return new WaitForSeconds(seconds);
			}
		}
	}
}
