/*
 * On click, reports a retry to analytics: a marathon event for chapter 99, otherwise a won or lost
 * level event chosen by the WonLevel preference.
 */
using UnityEngine;

public class analyticsEndRetry : MonoBehaviour {

	void OnClick () {
		if ( RalletecMobileAnalyticsManager.getInstance() ) {

			int Chapter;
			int Mapa;
			AnalyticsHelper.SetChapterAndMission(out Chapter, out Mapa);		

			// A chapter or mission of -1 sends nothing.
			if ( Chapter != -1 && Mapa != -1 ){

				if (Chapter == 99) // Es MarathonMode
				{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Marathon_Response", "Chapter_1;Retry", null, null, null);
					return;
				}

				if ( PlayerPrefs.GetInt("WonLevel", 0) == 1 ){
					// For chapter 2, mission 5 the label reads C_2_Mission_5;Retry.
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Level_Won", "C_" + Chapter + "_Mission_" + Mapa + ";Retry", null, null, null);
				}
				else{
					RalletecMobileAnalyticsManager.getInstance().SendEvent("Level_Lost", "C_" + Chapter + "_Mission_" + Mapa + ";Retry", null, null, null);
				}
			}
		}
	}
}
