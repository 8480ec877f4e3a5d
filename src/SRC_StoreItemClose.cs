/*
 * Close button that deactivates the pop-up assigned to HidePopUp.
 */
using UnityEngine;

public class SRC_StoreItemClose : MonoBehaviour
{
	public GameObject HidePopUp;
	
	void OnClick()
	{
		NGUITools.SetActive(HidePopUp,false);
	}
}
