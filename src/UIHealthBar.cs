/*
 * Runs a segmented health bar built from child objects named hp01, hp02 and so on. InitHP collects
 * up to m_MaxSprites of them in order and hides those past the maximum. UpgradeHP reveals the next
 * one, and ResetHP shows the slot child of only the first iMaxHP collected segments.
 */
using System.Collections;
using UnityEngine;

public class UIHealthBar : MonoBehaviour
{
	int m_iMaxHP = 0;
	public int m_MaxSprites = 10;	// This is 10 because 10 seems reasnable for the time being.
	ArrayList m_hpBar = new ArrayList();
	
	// Use this for initialization
	public void InitHP( int iMaxHP )
	{
		m_iMaxHP = iMaxHP;
		
		for ( int index = 1; index <= m_MaxSprites; ++index ) 
		{
			// Two-digit format: index 3 gives "03", so the lookup name is "hp03", and index 10
			// gives "hp10".
			string strIndex = index.ToString("00");
			Transform ChildTrans = transform.FindChild("hp" + strIndex);
			GameObject ChildGameObject = null;
			
			if (ChildTrans)
			{
				ChildGameObject = ChildTrans.gameObject;
				m_hpBar.Add(ChildGameObject);
				
				// The index starts at 1, so with a maximum of 4 the segments hp05 to hp10 are
				// hidden.
				if ( index > m_iMaxHP )
				{
					ChildGameObject.SetActive(false);
				}
			}			
		}
	}
	
	public void UpgradeHP( int iCurrentMaxHP )
	{
		// Takes the current maximum and adds one: passing 4 sets the maximum to 5 and shows hp05.
		m_iMaxHP = iCurrentMaxHP + 1;
		string strIndex = m_iMaxHP.ToString("00");
		Transform ChildTrans = transform.FindChild("hp" + strIndex);
		
		if (ChildTrans)
		{
			GameObject ChildGameObject = ChildTrans.gameObject;
			ChildGameObject.SetActive(true);
		}	
	}
	
	IEnumerator AnimateHP( GameObject go, float delay )
	{
		// WaitForSeconds uses scaled time, so the delay stops while Time.timeScale is 0.
		yield return new WaitForSeconds( delay );
		go.SetActive( false );
	}
	
	public void ResetHP( int iMaxHP )
	{
		GameObject go = null;
		
		for ( int i = 0; i < m_hpBar.Count; ++i )
		{
			go = m_hpBar[i] as GameObject;
			GameObject slot = go.transform.FindChild("slot").gameObject;
			// The index i starts at 0, so iMaxHP of 3 keeps the slots of the first three collected
			// segments.
			if ( i < iMaxHP )
			{
				slot.SetActive(true);
			}
			else
			{
				slot.SetActive(false);
			}
		}
	}
	
}
