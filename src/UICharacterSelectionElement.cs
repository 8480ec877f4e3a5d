/*
 * Tags a character-selection button with its role and passes itself to the character-selection HUD
 * on click.
 */
using UnityEngine;

public class UICharacterSelectionElement : MonoBehaviour 
{
   	
	public EType m_Type = EType.NoType;
	
	public enum EType
	{
        NoType,
        MaleSex,
        FemaleSex,
		AcceptButton,
	}
	
    public void OnClick()
    {
        MonoSingleton<HudCharacterSelection>.Instance.OnElementClick(this);
    }
}
