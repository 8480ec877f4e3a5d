// Stands in for the game's scores server (scores.example/Facebook/*.php) and the date source (www.google.com): HTTP on 127.0.0.1, profiles and best scores kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using RalletecMobileMiniJSON;

public class ScoresServer
{
	TcpListener m_listener;
	readonly object m_lock = new object();
	readonly Dictionary<string, Dictionary<string, object>> m_profiles = new Dictionary<string, Dictionary<string, object>>();
	readonly Dictionary<string, long> m_bestScores = new Dictionary<string, long>();

	public int Port { get; private set; }

	/// <summary>Listens on 127.0.0.1 on a free port, which it returns.</summary>
	public int Start()
	{
		m_listener = new TcpListener(IPAddress.Loopback, 0);
		m_listener.Start();
		Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
		TcpListener listener = m_listener;
		Task.Run(async () =>
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(client));
			}
		});
		return Port;
	}

	public void Stop()
	{
		m_listener.Stop();
	}

	/// <summary>
	/// Only one request is served per connection, always answered with Connection: close; a body
	/// sent without Content-Length, such as a chunked one, is read as empty.
	/// </summary>
	void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				MemoryStream head = new MemoryStream();
				while (head.Length < 4 || Encoding.ASCII.GetString(head.GetBuffer(), (int)head.Length - 4, 4) != "\r\n\r\n")
				{
					int b = stream.ReadByte();
					if (b < 0)
					{
						return;
					}
					head.WriteByte((byte)b);
				}
				string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
				string[] requestLine = lines[0].Split(' ');
				string host = string.Empty;
				int length = 0;
				foreach (string line in lines)
				{
					int colon = line.IndexOf(':');
					if (colon <= 0)
					{
						continue;
					}
					string name = line.Substring(0, colon).Trim().ToLowerInvariant();
					string value = line.Substring(colon + 1).Trim();
					if (name == "host")
					{
						host = value.Split(':')[0];
					}
					else if (name == "content-length")
					{
						length = int.Parse(value);
					}
				}
				byte[] body = new byte[length];
				int read = 0;
				while (read < length)
				{
					int n = stream.Read(body, read, length - read);
					if (n <= 0)
					{
						return;
					}
					read += n;
				}
				int status;
				string contentType;
				string answer = Route(host, requestLine[1], Encoding.UTF8.GetString(body), out status, out contentType);
				byte[] answerBytes = Encoding.UTF8.GetBytes(answer);
				string header = "HTTP/1.1 " + status + (status == 200 ? " OK" : status == 404 ? " Not Found" : " Bad Request") + "\r\n"
					+ "Date: " + DateTime.UtcNow.ToString("R") + "\r\n"
					+ "Content-Type: " + contentType + "\r\n"
					+ "Content-Length: " + answerBytes.Length + "\r\n"
					+ "Connection: close\r\n\r\n";
				byte[] headerBytes = Encoding.ASCII.GetBytes(header);
				stream.Write(headerBytes, 0, headerBytes.Length);
				stream.Write(answerBytes, 0, answerBytes.Length);
			}
			catch (Exception)
			{
			}
		}
	}

	string Route(string host, string path, string body, out int status, out string contentType)
	{
		status = 200;
		contentType = "text/html";
		if (host == "www.google.com")
		{
			return "<html><body></body></html>";
		}
		if (!path.StartsWith("/Facebook/"))
		{
			status = 404;
			return "Not found";
		}
		contentType = "application/json";
		object answer;
		try
		{
			Dictionary<string, object> request = (Dictionary<string, object>)Json.Deserialize(body);
			lock (m_lock)
			{
				switch (path.Substring("/Facebook/".Length))
				{
					case "submitUserInfo.php":
						SaveProfile(request);
						answer = "OK";
						break;
					case "submitUserInfoEx.php":
						answer = PlayingFriends(request);
						break;
					case "getFriend.php":
						answer = Playing(request);
						break;
					case "getData.php":
						answer = Scores(request);
						break;
					case "submitData.php":
						SaveScore(request);
						answer = "OK";
						break;
					default:
						status = 404;
						return "Not found";
				}
			}
		}
		catch (Exception)
		{
			status = 400;
			answer = "Invalid request";
		}
		return JsonSerializer.Serialize(new Dictionary<string, object> { { "Status", answer } });
	}

	static string Key(Dictionary<string, object> request, object id)
	{
		return request["GameId"] + "/" + id;
	}

	static string ScoreKey(Dictionary<string, object> request, object id)
	{
		return Key(request, request["ScoreType"] + "/" + id);
	}

	void SaveProfile(Dictionary<string, object> request)
	{
		string id = request["FacebookId"].ToString();
		Dictionary<string, object> profile = new Dictionary<string, object>();
		profile["FacebookId"] = id;
		profile["FirstName"] = request["FirstName"].ToString();
		profile["LastName"] = request["LastName"].ToString();
		profile["PicUrl"] = request["PicUrl"].ToString();
		m_profiles[Key(request, id)] = profile;
	}

	/// <summary>Saves the profile of the access token's holder and answers its friends who play, or a message for an unknown token.</summary>
	object PlayingFriends(Dictionary<string, object> request)
	{
		List<string> friendIds = FacebookSession.FriendIdsForToken(request["AccessToken"].ToString());
		if (friendIds == null)
		{
			return "Invalid access token";
		}
		SaveProfile(request);
		List<object> playing = new List<object>();
		foreach (string id in friendIds)
		{
			Dictionary<string, object> profile;
			if (m_profiles.TryGetValue(Key(request, id), out profile))
			{
				playing.Add(profile);
			}
		}
		return playing;
	}

	List<string> Ids(Dictionary<string, object> request)
	{
		List<string> ids = new List<string>();
		foreach (object item in (List<object>)request["Ids"])
		{
			ids.Add(((Dictionary<string, object>)item)["FacebookId"].ToString());
		}
		return ids;
	}

	List<object> Playing(Dictionary<string, object> request)
	{
		List<object> playing = new List<object>();
		foreach (string id in Ids(request))
		{
			if (m_profiles.ContainsKey(Key(request, id)))
			{
				playing.Add(new Dictionary<string, object> { { "FacebookId", id } });
			}
		}
		return playing;
	}

	/// <summary>The given ids' best scores of the type, best first; ids without a score are left out.</summary>
	List<object> Scores(Dictionary<string, object> request)
	{
		Dictionary<string, long> found = new Dictionary<string, long>();
		foreach (string id in Ids(request))
		{
			long score;
			if (m_bestScores.TryGetValue(ScoreKey(request, id), out score))
			{
				found[id] = score;
			}
		}
		List<object> scores = new List<object>();
		foreach (KeyValuePair<string, long> f in found.OrderByDescending(f => f.Value))
		{
			scores.Add(new Dictionary<string, object> { { "FacebookId", f.Key }, { "Score", f.Value } });
		}
		return scores;
	}

	void SaveScore(Dictionary<string, object> request)
	{
		string key = ScoreKey(request, request["FacebookId"]);
		long score = Convert.ToInt64(request["Score"]);
		long best;
		if (!m_bestScores.TryGetValue(key, out best) || score > best)
		{
			m_bestScores[key] = score;
		}
	}
}
