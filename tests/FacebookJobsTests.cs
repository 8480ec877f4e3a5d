/*
 * Runs the game's Facebook flow against a local scores server: each test starts a ScoresServer,
 * maps the scores.example host to it so that the engine's requests to that host reach it, and
 * seeds friends' profiles and scores by posting straight to its PHP paths. The game signs in
 * through Facebook_Handler, fetches friends and scores through FetchFacebookData and shows them in
 * FacebookMenuHandler's leaderboard table, which Rows reads back in screen order. Answers arrive
 * from background requests, so checks wait with Until, and the server's getData and getFriend
 * answers confirm what the game submitted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Facebook sign-in from the tally, the menu's friends leaderboard, FetchFacebookData's calls and logging out,
/// against the scores stand-in with friends the tests post.
/// </summary>
public class FacebookJobsTests : EngineTest, IDisposable
{
	/// <summary>
	/// Used only by the tests to seed and query the server directly, bypassing the game's requests.
	/// </summary>
	private static readonly HttpClient s_Http = new HttpClient();
	private readonly ScoresServer m_Server = new ScoresServer();
	private readonly int m_iPort;

	public FacebookJobsTests()
	{
		m_iPort = m_Server.Start();
		// Mapping must be in place before any scene makes a request, so it is set in the
		// constructor.
		Engine.HostMap["scores.example"] = "127.0.0.1:" + m_iPort;
		Scenes.RegisterAll();
	}

	void IDisposable.Dispose()
	{
		foreach (FacebookTallyManager tally in UnityEngine.Object.FindObjectsOfType(typeof(FacebookTallyManager)))
		{
			tally.gameObject.SetActive(false);
		}
		m_Server.Stop();
		// The explicit interface method can't be called by the name Dispose, so this call runs the
		// base class's cleanup, not itself. Tally managers are switched off and the server stopped
		// before it.
		Dispose();
	}

	private string Post(string strPhp, string strJson)
	{
		// Blocks on .Result, so seeding is finished before the test goes on.
		return s_Http.PostAsync("http://127.0.0.1:" + m_iPort + "/Facebook/" + strPhp, new StringContent(strJson)).Result.Content.ReadAsStringAsync().Result;
	}

	/// <summary>A friend's profile (none for a null name: one who does not play), then scores as type/score pairs.</summary>
	private void Friend(string strId, string strName, params object[] scores)
	{
		if (strName != null)
		{
			// The name is split on a space and needs at least two words, as names[1] is read.
			// scores must come in type and score pairs: Friend("100002", "Robin Hale", "Distance",
			// 500) posts one profile and one Distance score of 500.
			string[] names = strName.Split(' ');
			Post("submitUserInfo.php", "{\"GameId\":\"9\",\"FacebookId\":\"" + strId + "\",\"FirstName\":\"" + names[0] + "\",\"LastName\":\"" + names[1] + "\",\"PicUrl\":\"\"}");
		}
		for (int i = 0; i < scores.Length; i += 2)
		{
			Post("submitData.php", "{\"GameId\":\"9\",\"FacebookId\":\"" + strId + "\",\"ScoreType\":\"" + scores[i] + "\",\"Score\":" + scores[i + 1] + "}");
		}
	}

	private string ServerScores(string strType, string strId)
	{
		return Post("getData.php", "{\"GameId\":\"9\",\"ScoreType\":\"" + strType + "\",\"Ids\":[{\"FacebookId\":\"" + strId + "\"}]}");
	}

	private string ServerPlaying(string strId)
	{
		return Post("getFriend.php", "{\"GameId\":\"9\",\"Ids\":[{\"FacebookId\":\"" + strId + "\"}]}");
	}

	/// <summary>Frames, with the scores server's answers given time to arrive, until the condition holds.</summary>
	private static bool Until(Func<bool> condition)
	{
		// Up to 1000 engine steps, with a 2 ms sleep each so background answers can land; the last
		// check gives false on timeout rather than throwing, so callers wrap it in Assert.True.
		for (int i = 0; i < 1000 && !condition(); i++)
		{
			Engine.Step();
			Thread.Sleep(2);
		}
		return condition();
	}

	private static void Login()
	{
		Facebook_Handler.FB_Init();
		Facebook_Handler.Instance.FB_Login();
		// Login counts as done only once publish permissions are granted too.
		Assert.True(Until(Facebook_Handler.isUserLoggedInWithReAuthorization));
	}

	private static GameObject TallyButton()
	{
		Application.LoadLevel("tally");
		Frames(2);
		return HostApp.Find("UI Root/Facebook");
	}

	/// <summary>The table's rows from top to bottom: rank, name and score.</summary>
	private static string[] Rows(GameObject table)
	{
		// Child order isn't screen order, so rows are sorted by height, top first, each as rank,
		// name and score, e.g. "1 Robin Hale 500".
		return table.transform.Cast<Transform>().OrderByDescending(t => t.localPosition.y)
			.Select(t => t.FindChild("Ranking").GetComponent<UILabel>().text + " " + t.FindChild("Name").GetComponent<UILabel>().text + " " + t.FindChild("Score").GetComponent<UILabel>().text).ToArray();
	}

	private static FacebookMenuHandler OpenFacebookMenu()
	{
		// The saved first-time flag makes the menu open on Main Menu, where the GameCenter button
		// leads to the Facebook screen.
		Profile.IsUserNotFirstTime = true;
		SaveGameManager.Instance.Save();
		Application.LoadLevel("menu");
		Frames(2);
		Tap("UI Root/Main Menu/GameCenter Button");
		return MonoSingleton<FacebookMenuHandler>.Instance;
	}

	[Fact]
	public void TallyLogin_SignsInSendsProfileKeepsPlayingFriendsAndSubmitsTheRun()
	{
		Friend("100002", "Robin Hale", "Distance", 500);
		Friend("100003", "Kim Okafor", "Distance", 300);
		// The run's results come from these prefs: 400 distance and 50 credits, which the tally
		// submits for the signed-in user 100001.
		PlayerPrefs.SetInt("RunDistance", 400);
		PlayerPrefs.SetInt("RunCredits", 50);
		// A new launch: the first sign-in on the device logs the plugin out once and marks it done.
		typeof(Facebook_Handler).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		GameObject button = TallyButton();

		string strLog = CaptureLog(() =>
		{
			Assert.True(UICamera.Tap(button));
			// Credits are waited on because they are the last part of the run to be sent.
			Assert.True(Until(() => ServerScores("Credits", "100001").Contains("50")));
		});

		Assert.Contains("loginWithReadPermissions user_games_activity,email", strLog);
		Assert.Contains("reauthorizeWithPublishPermissions publish_stream,publish_actions", strLog);
		Assert.Equal("100001", PlayerPrefs.GetString("FB_LOGIN_ID"));
		Assert.Equal("100001", Facebook_Handler.GetFB_ID());
		Assert.Equal(1, PlayerPrefs.GetInt("FB_USER_AUTHORISED"));
		Assert.Equal(1, PlayerPrefs.GetInt("PB_ASYM_USER"));
		// submitUserInfoEx keeps the profile only for a valid access token.
		Assert.Contains("100001", ServerPlaying("100001"));
		Assert.Contains("400", ServerScores("Distance", "100001"));

		// The playing friends it returned are kept: the leaderboard needs no other fetch.
		FacebookMenuHandler handler = OpenFacebookMenu();
		bool bLoaded = false;
		MonoSingleton<FetchFacebookData>.Instance.LoadHighScore(eRalletecLeaderboardItemType.Distance, handler.m_LeaderboardTable, handler.m_LeaderboardRowPrefab, () => bLoaded = true);
		Assert.True(Until(() => bLoaded));
		// Sam Carter, the signed-in user, sits between the friends by the 400 his run submitted.
		Assert.Equal(new[] { "1 Robin Hale 500", "2 Sam Carter 400", "3 Kim Okafor 300" }, Rows(handler.m_LeaderboardTable));
	}

	[Fact]
	public void TallyLogin_RefusedOrOffline_RaisesTheFailure()
	{
		List<string> failures = new List<string>();
		bool bNetworkError = false;
		Action<string> onFailed = strError => failures.Add(strError);
		Action onNetworkError = () => bNetworkError = true;
		// The events are static, so the handlers are removed in finally, or they would outlive the
		// test.
		Facebook_Handler.fbUserLoginFailed += onFailed;
		Facebook_Handler.fbNetworkError += onNetworkError;
		try
		{
			GameObject button = TallyButton();
			PlayerPrefs.SetInt("PB_ASYM_USER", 1);
			FacebookSession.RefuseLogin = true;
			string strLog = CaptureLog(() =>
			{
				UICamera.Tap(button);
				Assert.True(Until(() => failures.Count == 1));
			});
			Assert.Equal("User canceled log in.", failures[0]);
			Assert.Contains("FacebookAndroid.logout", strLog);
			// A refused login logs the plugin out and stores no login ID.
			Assert.False(PlayerPrefs.HasKey("FB_LOGIN_ID"));

			Engine.InternetReachable = false;
			FacebookSession.RefuseLogin = false;
			strLog = CaptureLog(() =>
			{
				UICamera.Tap(button);
				Frames(5);
			});
			Assert.True(bNetworkError);
			Assert.Equal("Network not available", failures[1]);
			Assert.DoesNotContain("loginWithReadPermissions", strLog);
			Assert.False(Facebook_Handler.isUserLoggedIn());
			// Offline, the login is never attempted, and the server holds no profile for 100001.
			Assert.Equal("{\"Status\":[]}", ServerPlaying("100001"));

			// Refused publishing still signs in, without it, and the tally still sends the profile.
			Engine.InternetReachable = true;
			FacebookSession.RefusePublish = true;
			UICamera.Tap(button);
			Assert.True(Until(() => ServerPlaying("100001").Contains("100001")));
			Assert.True(Facebook_Handler.isUserLoggedIn());
			Assert.False(Facebook_Handler.isUserReAuthorized());
		}
		finally
		{
			Facebook_Handler.fbUserLoginFailed -= onFailed;
			Facebook_Handler.fbNetworkError -= onNetworkError;
		}
	}

	[Fact]
	public void LeaderboardArrows_StepThroughTheTypesAndLoadEach()
	{
		Friend("100002", "Robin Hale", "Distance", 500, "Credits", 10);
		Friend("100003", "Kim Okafor", "Distance", 300, "Credits", 90);
		// Lena has no Credits score, so the Credits board has three rows against four for
		// Distance.
		Friend("100004", "Lena Voss", "Distance", 200);
		Login();
		FetchFacebookData data = Scenes.FacebookData();
		data.GetFriendList();
		Assert.True(Until(() => data.GetPlayerName() == "Sam Carter"));
		data.SubmitScore(eRalletecLeaderboardItemType.Distance, 400);
		data.SubmitScore(eRalletecLeaderboardItemType.Credits, 50);
		Assert.True(Until(() => ServerScores("Credits", "100001").Contains("50")));
		string[] distance = { "1 Robin Hale 500", "2 Sam Carter 400", "3 Kim Okafor 300", "4 Lena Voss 200" };
		string[] credits = { "1 Kim Okafor 90", "2 Sam Carter 50", "3 Robin Hale 10" };
		FacebookMenuHandler handler = OpenFacebookMenu();
		Assert.True(Until(() => handler.m_LeaderboardTitle.text == "Distance"));
		Assert.Equal(distance, Rows(handler.m_LeaderboardTable));

		Tap("UI Root/Facebook/Right Arrow");
		Assert.True(Until(() => handler.m_LeaderboardTitle.text == "Credits"));
		Assert.Equal(credits, Rows(handler.m_LeaderboardTable));

		Tap("UI Root/Facebook/Left Arrow");
		Assert.True(Until(() => handler.m_LeaderboardTitle.text == "Distance"));

		// Right then Left before a board is back: the title is always the one of the rows.
		handler.m_LeaderboardTitle.text = "";
		UICamera.Tap(HostApp.Find("UI Root/Facebook/Right Arrow"));
		UICamera.Tap(HostApp.Find("UI Root/Facebook/Left Arrow"));
		Assert.True(Until(() => handler.m_LeaderboardTitle.text != ""));
		// Which board's rows show depends on which answer came back last; the check only needs the
		// rows to match the title.
		Assert.Equal(handler.m_LeaderboardTitle.text == "Credits" ? credits : distance, Rows(handler.m_LeaderboardTable));
		Assert.True(Until(() => handler.m_LeaderboardTitle.text == "Distance"));
		Assert.Equal(distance, Rows(handler.m_LeaderboardTable));
		Transform table = handler.m_LeaderboardTable.transform;
		Assert.Equal(4, table.childCount);
		// Rows are named 1 to 4 and placed one unit apart going down; even rows get both
		// backgrounds at alpha 1 and odd rows at 0.
		Assert.Equal(new[] { 0f, -1f, -2f, -3f }, table.Cast<Transform>().OrderBy(t => t.name).Select(t => t.localPosition.y));
		for (int i = 1; i <= 4; i++)
		{
			Transform row = table.FindChild(i.ToString());
			Assert.Equal(i % 2 == 0 ? 1f : 0f, row.FindChild("Bg Pattern").GetComponent<UISprite>().alpha);
			Assert.Equal(i % 2 == 0 ? 1f : 0f, row.FindChild("Bg White").GetComponent<UISprite>().alpha);
		}
	}

	[Fact]
	public void Leaderboard_RankedFifthOrLower_ShowsTopTwoAndYourNeighbours()
	{
		string strAccount = Path.Combine(Path.GetTempPath(), "fb-account-" + Guid.NewGuid().ToString("N") + ".json");
		// Friends 100002 to 100006, named F2 to F6, are put in the signed-in account's friend
		// list, and each gets a Distance of 100 times its number, so F6 leads with 600 and F2 has
		// 200.
		string strFriends = string.Join(",", Enumerable.Range(2, 5).Select(i => "{\"id\":\"10000" + i + "\",\"first_name\":\"F" + i + "\",\"last_name\":\"L\",\"picture\":\"\"}"));
		File.WriteAllText(strAccount, "{\"id\":\"100001\",\"first_name\":\"Sam\",\"last_name\":\"Carter\",\"email\":\"s@mail.example\",\"picture\":\"\",\"friends\":[" + strFriends + "]}");
		FacebookSession.AccountPath = strAccount;
		for (int i = 2; i <= 6; i++)
		{
			Friend("10000" + i, "F" + i + " L", "Distance", 100 * i);
		}
		try
		{
			Login();
			FetchFacebookData data = Scenes.FacebookData();
			data.GetFriendList();
			FacebookMenuHandler handler = OpenFacebookMenu();
			Assert.True(Until(() => handler.m_LeaderboardTitle.text == "Distance"));
			// No score of yours counts as 0, last: sixth, with nobody below.
			Assert.Equal(new[] { "1 F6 L 600", "2 F5 L 500", "5 F2 L 200", "6 Sam Carter 0" }, Rows(handler.m_LeaderboardTable));
		}
		finally
		{
			// The temporary account file is removed even when an assertion fails.
			File.Delete(strAccount);
		}
	}

	[Fact]
	public void FetchFacebookData_FriendsProfileScoresNameAndRefetch()
	{
		Friend("100002", "Robin Hale", "Distance", 500);
		// A null name posts only a score, for a friend who doesn't play.
		Friend("100004", null, "Distance", 700);
		Login();
		FetchFacebookData data = Scenes.FacebookData();
		data.GetFriendList();
		Assert.True(Until(() => ServerPlaying("100001").Contains("100001")));
		Assert.Equal("Sam Carter", data.GetPlayerName());
		data.SubmitScore(eRalletecLeaderboardItemType.Distance, 400);
		Assert.True(Until(() => ServerScores("Distance", "100001").Contains("400")));

		FacebookMenuHandler handler = OpenFacebookMenu();
		Assert.True(Until(() => handler.m_LeaderboardTitle.text == "Distance"));
		// Lena has a score but no profile: she does not play, so the board leaves her out.
		Assert.Equal(new[] { "1 Robin Hale 500", "2 Sam Carter 400" }, Rows(handler.m_LeaderboardTable));

		data.SubmitScore(eRalletecLeaderboardItemType.Distance, 600);
		Assert.True(Until(() => ServerScores("Distance", "100001").Contains("600")));
		// After RestFetchedScore the reload shows the new 600, not the 400 fetched before.
		data.RestFetchedScore();
		bool bLoaded = false;
		data.LoadHighScore(eRalletecLeaderboardItemType.Distance, handler.m_LeaderboardTable, handler.m_LeaderboardRowPrefab, () => bLoaded = true);
		Assert.True(Until(() => bLoaded));
		Assert.Equal(new[] { "1 Sam Carter 600", "2 Robin Hale 500" }, Rows(handler.m_LeaderboardTable));
	}

	[Fact]
	public void LoginAgain_SkipsTheDialog_Logout_ClearsTheSavedStateAndRaisesTheEvent()
	{
		Login();
		// A second login skips the read-permission dialog.
		Assert.DoesNotContain("loginWithReadPermissions", CaptureLog(() => { Facebook_Handler.Instance.FB_Login(); Frames(5); }));
		Assert.True(Facebook_Handler.isUserLoggedInWithReAuthorization());
		bool bLoggedOut = false;
		Action onLogout = () => bLoggedOut = true;
		Facebook_Handler.fbUserLogout += onLogout;
		Facebook_Handler.Instance.FB_Logout();
		Facebook_Handler.fbUserLogout -= onLogout;

		Assert.True(bLoggedOut);
		Assert.False(FacebookAndroid.isSessionValid());
		Assert.False(PlayerPrefs.HasKey("FB_USER_LOGGEDIN") || PlayerPrefs.HasKey("FB_USER_AUTHORISED") || PlayerPrefs.HasKey("FB_LOGIN_ID"));
		Assert.Null(Facebook_Handler.GetFB_ID());
	}
}
