/*
 * Activates every object in ShowItems, then deactivates every object in HideItems, so an object
 * listed in both ends up hidden.
 */
using UnityEngine;

public class SRC_ShowAndHide : MonoBehaviour {


	public GameObject[] ShowItems;
	public GameObject[] HideItems;

	
	public void OnClick(){
		for (int i=0; i<ShowItems.Length;i++){
			NGUITools.SetActive(ShowItems[i],true);
		}
		for (int i=0; i<HideItems.Length;i++){
			NGUITools.SetActive(HideItems[i],false);
		}
	}
}
