/*
 * Checks that the date job reads its date from a local test server's response while the network is
 * reachable. With the network off, it is expected to fall back to the device date.
 */
using System;
using System.Collections;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The trusted date job.
/// </summary>
public class ServiceJobsTests : EngineTest
{
	private static void RequestDate()
	{
		IEnumerator run = DateTimeManager.Instance.InitializeRequestForDateTime();
		while (run.MoveNext())
		{
			// Each step the job yields is a CustomYieldInstruction. The loop spins until that step
			// stops waiting, with a limit of 5000 ms per step, and then resumes the job.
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
}
