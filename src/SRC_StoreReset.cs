/*
 * Calls ResetRotation on the SRC_FlipItemStore component of every object in items.
 */
using UnityEngine;

public class SRC_StoreReset : MonoBehaviour
{
	public GameObject[] items;
	
	public void OnClick()
	{
		for ( int i = 0; i < items.Length; ++i  )
		{
			items[i].GetComponent<SRC_FlipItemStore>().ResetRotation();
		} 
	}
	
}
