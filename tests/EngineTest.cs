using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine state with its own PlayerPrefs file, and drives frames as the host does.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string m_strPrefsPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");

	protected EngineTest()
	{
		Engine.Reset();
		Engine.PlayerPrefsPath = m_strPrefsPath;
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.seed = 1;
		SaveGameManager.Instance.Load();
		FacebookSession.Reset();
		BillingService.SetPaidForTests(false);
		RalletecMobileAnalyticsManager.SentEvents.Clear();
	}

	protected static PlayerProfile Profile
	{
		get { return SaveGameManager.Instance.PlayerSlot; }
	}

	protected static void Frames(int iCount)
	{
		for (int i = 0; i < iCount; i++)
		{
			Engine.Step();
		}
	}

	protected static void Wait(float fSeconds)
	{
		Frames(Mathf.CeilToInt(fSeconds / Engine.FrameTime));
	}

	protected static T Make<T>(string strName, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(strName);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		return go.AddComponent<T>();
	}

	/// <summary>
	/// A tap as the host's click delivers it on the object at a path from a root, then a frame.
	/// </summary>
	protected static void Tap(string strPath)
	{
		Assert.True(Host.HostApp.Click(Host.HostApp.Find(strPath)), strPath);
		Frames(1);
	}

	/// <summary>
	/// What the game logs (Debug writes to standard output) while the action runs.
	/// </summary>
	protected static string CaptureLog(Action action)
	{
		TextWriter previous = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(previous);
		}
		return log.ToString();
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(m_strPrefsPath);
	}
}
