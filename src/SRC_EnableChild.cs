using UnityEngine;

public class SRC_EnableChild : MonoBehaviour{
    /// <summary>
    /// children objects of the parent game object
    /// </summary>
	public GameObject[] children; 

    /// <summary>
    /// enable the children item at given index, hide others
    /// </summary>
    /// <param name="index">the index of child which should be activated</param>
	public void EnableChild(int index){
		// An index outside the range hides every child.
		for (int i = 0; i < children.Length; i ++){
			if (i == index) {
	            children [i].SetActive(true);
			}else{
	            children [i].SetActive(false);
			}
		}
	}
}
