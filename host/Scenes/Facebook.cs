using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The Facebook data object that outlives scene loads; made here only when no scene made one yet.
		/// </summary>
		public static FetchFacebookData FacebookData()
		{
			FetchFacebookData data = Object.FindObjectOfType(typeof(FetchFacebookData)) as FetchFacebookData;
			if (data == null)
			{
				data = Add<FetchFacebookData>(Obj("FetchFacebookData"));
				data.m_LeaderboardArrayList = new eRalletecLeaderboardItemType[] { eRalletecLeaderboardItemType.Distance, eRalletecLeaderboardItemType.Credits };
			}
			return data;
		}

		/// <summary>
		/// The menu's facebook screen: the friends leaderboard table, its row prefab, the arrows and the way back (the main menu's GameCenter button opens it).
		/// </summary>
		static partial void BuildFacebookMenu(MenuParts parts)
		{
			FacebookData();
			GameObject screen = parts.MainMenu.facebook;
			FacebookMenuHandler handler = Add<FacebookMenuHandler>(screen);
			handler.m_LeaderboardTitle = Label("Title", screen);
			GameObject table = Obj("Leaderboard", screen);
			Add<UITable>(table);
			handler.m_LeaderboardTable = table;

			GameObject row = Engine.NewPrefab("Leaderboard Row");
			foreach (string strLabel in new string[] { "Name", "Ranking", "Score" })
			{
				Label(strLabel, row);
			}
			Add<UISprite>(Obj("Bg Pattern", row));
			Add<UISprite>(Obj("Bg White", row));
			Add<UITexture>(Obj("icon", row));
			handler.m_LeaderboardRowPrefab = row;

			Add<LeaderboardLeftArrowPress>(Button("Left Arrow", screen));
			Add<LeaderboardRightArrowPress>(Button("Right Arrow", screen));
			ShowHide(Button("Back", screen), parts.MainMenu.mainMenu, screen);
		}

		/// <summary>
		/// The tally's Facebook button: it signs in, sends the profile and submits the run's scores.
		/// </summary>
		static partial void BuildTallyFacebook(GameObject uiRoot)
		{
			FacebookData();
			GameObject button = Button("Facebook", uiRoot);
			Add<Tally_FacebookLogin>(button);
			Add<FacebookTallyManager>(button);
		}
	}
}
