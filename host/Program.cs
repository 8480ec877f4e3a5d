using System;
using System.IO;

namespace Host
{
	/// <summary>
	/// Plays Unity's part: builds the scenes from code, runs the frames and reads one command a line from standard input.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string strPrefs = Environment.GetEnvironmentVariable("HOST_PLAYERPREFS");
			if (string.IsNullOrEmpty(strPrefs))
			{
				strPrefs = Path.Combine(Directory.GetCurrentDirectory(), "host.playerprefs");
			}
			HostApp.Start(strPrefs);
			string strLine;
			while ((strLine = Console.ReadLine()) != null)
			{
				HostApp.Run(strLine, Console.Out);
			}
			HostApp.Stop();
			return 0;
		}
	}
}
