// Stands in for the Facebook session and account behind Prime31's Facebook plug-in: the account comes from stubs/Prime31/account.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using RalletecMobileMiniJSON;

public static class FacebookSession
{
	/// <summary>Path of the account file; when unset, the account.json in this source folder, else stubs/Prime31/account.json above the current directory.</summary>
	public static string AccountPath;
	/// <summary>The user refuses the login dialog.</summary>
	public static bool RefuseLogin;
	/// <summary>The user refuses the publishing permissions.</summary>
	public static bool RefusePublish;

	internal static bool Open;
	internal static readonly List<string> Permissions = new List<string>();
	internal static string AccessToken;
	static Dictionary<string, object> s_account;

	/// <summary>Closes the session and clears the settings (for tests).</summary>
	public static void Reset()
	{
		Close();
		AccountPath = null;
		RefuseLogin = false;
		RefusePublish = false;
	}

	/// <summary>The friend ids of the account whose session holds this access token, or null for an unknown token.</summary>
	public static List<string> FriendIdsForToken(string token)
	{
		Dictionary<string, object> account = s_account;
		if (string.IsNullOrEmpty(token) || token != AccessToken || account == null)
		{
			return null;
		}
		List<string> ids = new List<string>();
		foreach (object friend in (List<object>)account["friends"])
		{
			ids.Add(((Dictionary<string, object>)friend)["id"].ToString());
		}
		return ids;
	}

	internal static string OpenSession(string[] permissions)
	{
		if (RefuseLogin)
		{
			return "User canceled log in.";
		}
		string path = FindAccountFile();
		if (path == null)
		{
			return "Facebook account file not found";
		}
		s_account = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(path));
		Permissions.Clear();
		Permissions.AddRange(permissions);
		// A random 32-digit hex token that only FriendIdsForToken checks, unlike Facebook's
		// tokens, which its servers validate.
		AccessToken = Guid.NewGuid().ToString("N");
		Open = true;
		return null;
	}

	internal static string AddPublishPermissions(string[] permissions)
	{
		if (!Open)
		{
			return "Session is closed";
		}
		if (RefusePublish)
		{
			return "User canceled the publish permissions.";
		}
		foreach (string permission in permissions)
		{
			if (!Permissions.Contains(permission))
			{
				Permissions.Add(permission);
			}
		}
		return null;
	}

	internal static void Close()
	{
		Open = false;
		Permissions.Clear();
		AccessToken = null;
		s_account = null;
	}

	static string FindAccountFile()
	{
		if (!string.IsNullOrEmpty(AccountPath))
		{
			return File.Exists(AccountPath) ? AccountPath : null;
		}
		List<string> candidates = new List<string>();
		candidates.Add(Path.Combine(SourceFolder(), "account.json"));
		for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
		{
			candidates.Add(Path.Combine(dir.FullName, "stubs", "Prime31", "account.json"));
		}
		return candidates.Find(File.Exists);
	}

	static string SourceFolder([CallerFilePath] string sourceFile = "")
	{
		return Path.GetDirectoryName(sourceFile);
	}

	/// <summary>Answers the graph path "me", with an optional "?fields=..." list.</summary>
	internal static object Answer(string graphPath, out string error)
	{
		error = null;
		if (!Open)
		{
			error = "An active access token must be used to query information about the current user.";
			return null;
		}
		string node = graphPath;
		string fields = null;
		int query = graphPath.IndexOf('?');
		if (query >= 0)
		{
			node = graphPath.Substring(0, query);
			foreach (string param in graphPath.Substring(query + 1).Split('&'))
			{
				if (param.StartsWith("fields="))
				{
					fields = Uri.UnescapeDataString(param.Substring(7));
				}
			}
		}
		// Only the me node is answered here; the Graph API also serves other users, pages and
		// edges.
		if (node.Trim('/') != "me")
		{
			error = "Unsupported graph path: " + graphPath;
			return null;
		}
		return Select(s_account, fields ?? "id,name,first_name,last_name,email");
	}

	static Dictionary<string, object> Select(Dictionary<string, object> person, string fields)
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		foreach (string field in SplitFields(fields))
		{
			string name = field.Trim();
			string subFields = "id,name";
			int sub = name.IndexOf(".fields(");
			if (sub >= 0)
			{
				subFields = name.Substring(sub + 8).TrimEnd(')');
				name = name.Substring(0, sub);
			}
			if (name == "picture")
			{
				// is_silhouette is always false here; Facebook sets it true when the user has no
				// profile photo.
				Dictionary<string, object> data = new Dictionary<string, object> { { "url", person["picture"] }, { "is_silhouette", false } };
				result[name] = new Dictionary<string, object> { { "data", data } };
			}
			else if (name == "friends" && person.ContainsKey("friends"))
			{
				// Every friend in the account file is listed, with no paging; the Graph API pages
				// this edge and lists only friends who also use the app.
				List<object> data = new List<object>();
				foreach (object friend in (List<object>)person["friends"])
				{
					data.Add(Select((Dictionary<string, object>)friend, subFields));
				}
				result[name] = new Dictionary<string, object> { { "data", data } };
			}
			else if (person.ContainsKey(name) && person[name] is string)
			{
				result[name] = person[name];
			}
		}
		return result;
	}

	static List<string> SplitFields(string fields)
	{
		List<string> parts = new List<string>();
		int depth = 0;
		int start = 0;
		for (int i = 0; i < fields.Length; i++)
		{
			if (fields[i] == '(')
			{
				depth++;
			}
			else if (fields[i] == ')')
			{
				depth--;
			}
			else if (fields[i] == ',' && depth == 0)
			{
				parts.Add(fields.Substring(start, i - start));
				start = i + 1;
			}
		}
		parts.Add(fields.Substring(start));
		return parts;
	}
}
