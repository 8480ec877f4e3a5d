/*
 * Marks a UI piece as a button or slider, with an index that starts at -1 and a selected flag. The
 * boss battle tutorial checks for eSlider.
 */
using UnityEngine;

public class UICutlassElement : MonoBehaviour
{
	public EElementType m_Type = EElementType.eNone;
	int m_Index = -1;
	bool m_bAlreadySelected = false;

	public enum EElementType
	{
		eButton = 0,
		eSlider,
		eNone
	}
	
	public int Index
	{
		set
		{
			m_Index = value;
		}
		get
		{
			return m_Index;
		}
	}

	public bool AlreadySelected
	{
		set
		{
			m_bAlreadySelected = value;
		}
		get
		{
			return m_bAlreadySelected;
		}
	}
}
