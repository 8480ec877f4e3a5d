using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The service jobs: the trusted date, the Facebook sign-in and the Flurry session.
/// </summary>
public class ServiceJobsTests : EngineTest, IDisposable
{
	private readonly List<string> m_Events = new List<string>();
	private readonly Action m_ReAuth, m_NoReAuth, m_Network, m_Logout;
	private readonly Action<string> m_Failed;

	public ServiceJobsTests()
	{
		m_ReAuth = () => m_Events.Add("ReAuth");
		m_NoReAuth = () => m_Events.Add("WithoutReAuth");
		m_Network = () => m_Events.Add("Network");
		m_Logout = () => m_Events.Add("Logout");
		m_Failed = error => m_Events.Add("Failed: " + error);
		Facebook_Handler.fbUserLoginWithReAuth += m_ReAuth;
		Facebook_Handler.fbUserLoginWithoutReAuth += m_NoReAuth;
		Facebook_Handler.fbNetworkError += m_Network;
		Facebook_Handler.fbUserLogout += m_Logout;
		Facebook_Handler.fbUserLoginFailed += m_Failed;
	}

	public new void Dispose()
	{
		Facebook_Handler.fbUserLoginWithReAuth -= m_ReAuth;
		Facebook_Handler.fbUserLoginWithoutReAuth -= m_NoReAuth;
		Facebook_Handler.fbNetworkError -= m_Network;
		Facebook_Handler.fbUserLogout -= m_Logout;
		Facebook_Handler.fbUserLoginFailed -= m_Failed;
		base.Dispose();
	}

	private static void RequestDate()
	{
		IEnumerator run = DateTimeManager.Instance.InitializeRequestForDateTime();
		while (run.MoveNext())
		{
			SpinWait.SpinUntil(() => !((CustomYieldInstruction)run.Current).keepWaiting, 5000);
		}
	}

	[Fact]
	public void DateTimeManager_TakesTheDateSourceHeader_ElseTheDeviceDate()
	{
		ScoresServer server = new ScoresServer();
		Engine.HostMap["www.google.com"] = "127.0.0.1:" + server.Start();
		try
		{
			RequestDate();
			Assert.False(DateTimeManager.Instance.IsLocalDate);
			Assert.InRange(DateTimeManager.Instance.CurrentDate, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));

			Engine.InternetReachable = false;
			RequestDate();
			Assert.True(DateTimeManager.Instance.IsLocalDate);
		}
		finally
		{
			Engine.HostMap.Remove("www.google.com");
			server.Stop();
		}
	}

	/// <summary>
	/// A new launch: the handler is made again from what PlayerPrefs holds.
	/// </summary>
	private static void Launch()
	{
		typeof(Facebook_Handler).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Facebook_Handler.FB_Init();
	}

	[Fact]
	public void Facebook_LoginWithPublishing_KeptAcrossLaunches_ThenLogout()
	{
		Facebook_Handler.Instance.FB_Logout();
		m_Events.Clear();
		Launch();
		Assert.Equal(1, PlayerPrefs.GetInt("PB_ASYM_USER"));

		Facebook_Handler.Instance.FB_Login();
		Frames(5);
		Assert.Equal(new[] { "ReAuth" }, m_Events);
		Assert.True(Facebook_Handler.isUserLoggedInWithReAuthorization());
		Assert.Equal("100001", Facebook_Handler.GetFB_ID());
		Assert.Equal("100001", PlayerPrefs.GetString("FB_LOGIN_ID"));

		Launch();
		Assert.True(Facebook_Handler.isUserLoggedInWithReAuthorization());
		string log = CaptureLog(() =>
		{
			Facebook_Handler.Instance.FB_Login();
			Frames(5);
		});
		Assert.DoesNotContain("loginWithReadPermissions", log);
		Assert.Equal(new[] { "ReAuth", "ReAuth" }, m_Events);

		Facebook_Handler.Instance.FB_Logout();
		Assert.Equal("Logout", m_Events[2]);
		Assert.False(Facebook_Handler.isUserLoggedIn());
		Assert.False(PlayerPrefs.HasKey("FB_USER_LOGGEDIN") || PlayerPrefs.HasKey("FB_LOGIN_ID"));
	}

	[Fact]
	public void Facebook_LoginWithoutPublishing_Refused_NetworkError()
	{
		Facebook_Handler.Instance.FB_Logout();
		m_Events.Clear();
		Launch();

		FacebookSession.RefusePublish = true;
		Facebook_Handler.Instance.FB_Login();
		Frames(5);
		Assert.Equal(new[] { "WithoutReAuth" }, m_Events);
		Assert.True(Facebook_Handler.isUserLoggedIn());
		Assert.False(Facebook_Handler.isUserReAuthorized());

		Facebook_Handler.Instance.FB_Logout();
		m_Events.Clear();
		FacebookSession.RefuseLogin = true;
		Facebook_Handler.Instance.FB_Login();
		Frames(5);
		Assert.Equal(new[] { "Failed: User canceled log in." }, m_Events);
		Assert.False(Facebook_Handler.isUserLoggedIn());

		m_Events.Clear();
		Engine.InternetReachable = false;
		Facebook_Handler.Instance.FB_Login();
		Assert.Equal(new[] { "Network", "Failed: Network not available" }, m_Events);
	}

	[Fact]
	public void FlurryHandler_SessionWhileEnabled_SurvivesSceneLoads()
	{
		int iStarted = FlurryAndroid.SessionsStarted;
		FlurryHandler flurry = Make<FlurryHandler>("Flurry");
		Assert.True(FlurryAndroid.SessionActive);
		Assert.Equal(iStarted + 1, FlurryAndroid.SessionsStarted);

		Application.LoadLevel("menu");
		Frames(2);
		Assert.True(flurry);
		Assert.True(FlurryAndroid.SessionActive);
		Assert.Equal(iStarted + 1, FlurryAndroid.SessionsStarted);

		flurry.gameObject.SetActive(false);
		Assert.False(FlurryAndroid.SessionActive);
	}
}
