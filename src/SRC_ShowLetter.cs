/*
 * Activates the cypher letter at Start only when the last level played is the first level;
 * otherwise leaves it as it is.
 */
using UnityEngine;

public class SRC_ShowLetter : MonoBehaviour
{

	public GameObject letterCypher;
	
	void Start()
	{
      if( SaveGameManager.Instance.PlayerSlot.LastLevelPlayed == ELevels.eChapter1Level1 ) {
      
          NGUITools.SetActive(letterCypher,true);
      }
	}
}
