/*
 * Turns the button's chapter enum into a number from 1 to 5 and passes it to the level selector's
 * chapter handler.
 */
using UnityEngine;

public class UIChapterButton : MonoBehaviour 
{
	public EChapters m_Type;
	
	public void OnClick()
	{
		// Stays 0 for any enum value the switch does not list.
		int chapter = 0;
		
		switch( m_Type )
		{
		case EChapters.Chapter1:
			chapter = 1;
			break;
		case EChapters.Chapter2:
			chapter = 2;
			break;
		case EChapters.Chapter3:
			chapter = 3;
			break;
		case EChapters.Chapter4:
			chapter = 4;
			break;
		case EChapters.Chapter5:
			chapter = 5;
			break;
		}
		
		MonoSingleton<SRC_LevelSelRotate>.Instance.OnChapterButtonClick( chapter );
	}
}
