/*
 * On press, builds both label keys from the shared selectedChapter and levelName, then relocalizes
 * them.
 */
using UnityEngine;

public class SRC_LevelBrief : MonoBehaviour {

	public int levelName;
	public UILocalize Title;	
	public UILocalize Brief;

	public void OnPress(){
		int chapter = SRC_LevelSectionLoadLevel.selectedChapter;		
		
		// The numbers are joined with no separator, so chapter 2 and level 3 give
		// "LevelSelection_Box_Briefing_23".
		Title.key = "LevelSelection_Box_Briefing_" + chapter.ToString () + levelName.ToString ();
		Title.Localize ();

		Brief.key = "LevelSelection_Chapter_Title_" + chapter.ToString ();
		Brief.Localize ();
	}
}
