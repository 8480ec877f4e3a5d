/*
 * Drives a game session with no window from text commands. Start resets the engine, points two
 * outgoing host names at a local ScoresServer and registers the scenes. Each line given to Run is
 * split into a verb and an argument and sent to Load, Wait, Click, Show or the other helpers, and
 * most of these end by stepping the engine one frame. Objects are reached by slash-separated name
 * paths through Find, and Require reports a missing path on the same writer the commands print to.
 * The server sits in a static field, so repeated Start calls reuse it until Stop saves PlayerPrefs
 * and shuts it down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The host's start and its commands: load, click, swipe, select, key, wait, show, prefs.
	/// </summary>
	public static class HostApp
	{
		/// <summary>
		/// Created by the first Start and kept through later ones; only Stop clears it.
		/// </summary>
		private static ScoresServer m_Server;

		public static void Start(string strPrefsPath, bool bLoadSplash = true)
		{
			Engine.Reset();
			// The prefs path and the host map entries are set after Reset, so they apply to the
			// session Reset begins.
			Engine.PlayerPrefsPath = strPrefsPath;
			if (m_Server == null)
			{
				m_Server = new ScoresServer();
				m_Server.Start();
			}
			// Both names are mapped on every Start, also when the server was kept from an earlier
			// call, so requests the game makes to them reach ScoresServer's port.
			Engine.HostMap["scores.example"] = "127.0.0.1:" + m_Server.Port;
			Engine.HostMap["www.google.com"] = "127.0.0.1:" + m_Server.Port;
			Console.WriteLine("scores stand-in on 127.0.0.1:" + m_Server.Port);
			Scenes.RegisterAll();
			// Callers that load a scene of their own can skip the splash.
			if (bLoadSplash)
			{
				Load("splash");
			}
		}

		/// <summary>
		/// As Unity does when the game quits, PlayerPrefs are written to disk.
		/// </summary>
		public static void Stop()
		{
			PlayerPrefs.Save();
			if (m_Server != null)
			{
				m_Server.Stop();
				m_Server = null;
			}
		}

		public static void Load(string strScene)
		{
			Application.LoadLevel(strScene);
			// At most 600 steps. The loop stops as soon as loading is over and the loaded name
			// matches; if that never happens, Load returns after the cap without saying so.
			for (int i = 0; i < 600 && (Application.isLoadingLevel || Application.loadedLevelName != strScene); i++)
			{
				Engine.Step();
			}
		}

		/// <summary>
		/// Frames keep pace with real time, as on a device, so that network replies come within the wait.
		/// </summary>
		public static void Wait(float fSeconds)
		{
			Stopwatch clock = Stopwatch.StartNew();
			// The frame count rounds up. With a frame time of 0.25 s, a 1 s wait steps 4 frames
			// and a 1.1 s wait steps 5.
			int iFrames = Mathf.CeilToInt(fSeconds / Engine.FrameTime);
			for (int i = 0; i < iFrames; i++)
			{
				Engine.Step();
				// Milliseconds by which frame i+1's due time is ahead of the real clock. With 0.25
				// s frames and 40 ms spent on the first step, it sleeps 210 ms. When stepping
				// falls behind, iAhead is zero or less and no sleep happens, and no frames are
				// skipped to catch up.
				int iAhead = (int)((i + 1) * Engine.FrameTime * 1000.0f - clock.ElapsedMilliseconds);
				if (iAhead > 0)
				{
					Thread.Sleep(iAhead);
				}
			}
		}

		/// <summary>
		/// The object at a path of names from a root joined by '/', active or not.
		/// </summary>
		public static GameObject Find(string strPath)
		{
			// names[0] must equal a root's name; the other names are walked with Transform.Find
			// one level at a time.
			string[] names = strPath.Split('/');
			foreach (GameObject root in Engine.Roots)
			{
				if (root.name != names[0])
				{
					continue;
				}
				Transform t = root.transform;
				// The walk stops once a level is missing, and the next root with the same name is
				// tried.
				for (int i = 1; i < names.Length && t != null; i++)
				{
					t = t.Find(names[i]);
				}
				if (t != null)
				{
					return t.gameObject;
				}
			}
			return null;
		}

		/// <summary>
		/// A finger's tap on an object with a collider: NGUI's OnPress and OnClick, and FingerGestures' tap.
		/// </summary>
		public static bool Click(GameObject go)
		{
			// If UICamera.Tap refuses the object, the gesture tap is not raised either and false
			// tells the caller.
			if (!UICamera.Tap(go))
			{
				return false;
			}
			FingerGestures.RaiseTap(go);
			return true;
		}

		public static void Run(string strLine, TextWriter output)
		{
			// Splits into at most two words, the verb and the rest of the line, so a path with
			// spaces stays whole.
			string[] words = strLine.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return;
			}
			string strArg = words.Length > 1 ? words[1].Trim() : "";
			// Load, wait, key and unknown verbs return at once; the other verbs break to the
			// single step at the end, so their effects are processed before the next command.
			switch (words[0])
			{
			case "load":
				Load(strArg);
				return;
			case "wait":
				// The invariant culture makes "0.5" mean half a second on any locale; text that
				// does not parse throws out of Run.
				Wait(float.Parse(strArg, CultureInfo.InvariantCulture));
				return;
			case "click":
				// When the path is missing, Require writes its own message and null is passed on
				// to Click.
				if (!Click(Require(strArg, output)))
				{
					output.WriteLine("not clickable: " + strArg);
				}
				break;
			case "swipe":
				{
					// The first word is matched against SwipeDirection names ignoring case, and
					// the rest of the line is the object path.
					string[] parts = strArg.Split(new char[] { ' ' }, 2);
					FingerGestures.SwipeDirection eDir = (FingerGestures.SwipeDirection)Enum.Parse(typeof(FingerGestures.SwipeDirection), parts[0], true);
					FingerGestures.RaiseSwipe(Require(parts.Length > 1 ? parts[1] : "", output), eDir);
					break;
				}
			case "select":
				{
					// The last space separates the path from the item, so "select Menu/Language
					// Button French" sets French on "Menu/Language Button". With no space, iSplit
					// + 1 is 0 and the whole argument serves as both path and item.
					int iSplit = strArg.LastIndexOf(' ');
					GameObject go = Require(iSplit < 0 ? strArg : strArg.Substring(0, iSplit), output);
					UIPopupList popup = go != null ? go.GetComponent<UIPopupList>() : null;
					if (popup != null)
					{
						popup.selection = strArg.Substring(iSplit + 1);
					}
					break;
				}
			case "key":
				// The key is held for exactly one frame: pressed, one step, released. Run returns
				// here, so no second step follows.
				Engine.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), strArg, true), true);
				Engine.Step();
				Engine.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), strArg, true), false);
				return;
			case "show":
				Show(strArg, output);
				break;
			case "prefs":
				foreach (KeyValuePair<string, string> entry in Engine.PlayerPrefsEntries)
				{
					output.WriteLine(entry.Key + " = " + entry.Value);
				}
				break;
			default:
				output.WriteLine("unknown command: " + words[0]);
				return;
			}
			Engine.Step();
		}

		private static GameObject Require(string strPath, TextWriter output)
		{
			GameObject go = Find(strPath);
			if (go == null)
			{
				output.WriteLine("no object at " + strPath);
			}
			return go;
		}

		public static void Show(string strPath, TextWriter output)
		{
			// An empty path prints every active root. A given path prints only that subtree, and
			// prints nothing besides Require's message when the object is missing or inactive in
			// the hierarchy.
			if (strPath.Length > 0)
			{
				GameObject go = Require(strPath, output);
				if (go != null && go.activeInHierarchy)
				{
					Show(go.transform, 0, output);
				}
				return;
			}
			foreach (GameObject root in Engine.Roots)
			{
				if (root.activeInHierarchy)
				{
					Show(root.transform, 0, output);
				}
			}
		}

		private static void Show(Transform t, int iDepth, TextWriter output)
		{
			// Two spaces of indent per depth. UILabel text wins over GUIText, and newlines are
			// escaped so each object stays on one output line.
			string strLine = new string(' ', iDepth * 2) + t.name;
			UILabel label = t.GetComponent<UILabel>();
			GUIText guiText = t.GetComponent<GUIText>();
			if (label != null)
			{
				strLine += ": " + label.text;
			}
			else if (guiText != null)
			{
				strLine += ": " + guiText.text;
			}
			AudioSource sound = t.GetComponent<AudioSource>();
			if (sound != null && sound.isPlaying)
			{
				strLine += " (playing)";
			}
			output.WriteLine(strLine.Replace("\n", "\\n"));
			foreach (Transform child in t)
			{
				// activeSelf is enough here because the parent is already known to be active, so
				// this also skips inactive subtrees.
				if (child.gameObject.activeSelf)
				{
					Show(child, iDepth + 1, output);
				}
			}
		}
	}
}
