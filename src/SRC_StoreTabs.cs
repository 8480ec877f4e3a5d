/*
 * Store tab button: shows its own panel and hides the three other tab panels, leaving only its
 * panel of the four visible.
 */
using UnityEngine;

public class SRC_StoreTabs : MonoBehaviour
{
	public GameObject ShowPanel1;
	
	public GameObject HidePanel1;
	public GameObject HidePanel2;
	public GameObject HidePanel3;
	
	void OnClick()
	{
	
		NGUITools.SetActive(ShowPanel1,true);
		NGUITools.SetActive(HidePanel1,false);
		NGUITools.SetActive(HidePanel2,false);
		NGUITools.SetActive(HidePanel3,false);
	}
	
	
}
