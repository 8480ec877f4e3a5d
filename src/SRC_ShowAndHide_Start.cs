/*
 * Once a ranger profile exists, activates ShowItems and deactivates HideItems; with no profile it
 * changes nothing.
 */
using UnityEngine;

public class SRC_ShowAndHide_Start : MonoBehaviour
{
	public GameObject[] ShowItems;
	public GameObject[] HideItems;

	/// <summary>
	/// OnGUI can run several times a frame, so this state is re-applied repeatedly rather than
	/// once.
	/// </summary>
	void OnGUI()
	{
        if( SaveGameManager.Instance.DoesRangerExist() ) {
        
            for (int i = 0; i < ShowItems.Length; i++) {
                NGUITools.SetActive ( ShowItems[i], true );
            }

            for (int i = 0; i < HideItems.Length; i++) {
                NGUITools.SetActive ( HideItems[i], false );
            }
        }
	}
}
