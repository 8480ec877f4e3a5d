/*
 * Loads the player's Facebook profile and friends, registers the player with a score server, and
 * builds a small friends leaderboard from the server's ranked scores into an NGUI table. There are
 * two ways in. GetFriendList reads the friends through the Facebook graph, posts the profile, then
 * asks the server which friends play. GetFBProfile reads only the player and lets the server's
 * reply to the extended profile post supply the playing friends. Both paths fill lstFacebookFriend
 * and lstFBPlayingFriendIds and raise the isFBFriendFatched and isFBPlayingFriendFatched flags.
 * LoadHighScore then waits on those flags in a coroutine, requests scores, picks which rows to
 * show, rebuilds the table and fires the caller's callback, with all server traffic posted as
 * hand-built JSON through WWW coroutines on this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DeviceUtility;
using Prime31;
using UnityEngine;
using RalletecMobileMiniJSON;

/// <summary>
/// One persistent instance holds all cached profile, friend and score state, so every caller shares
/// one set of flags and lists.
/// </summary>
public class FetchFacebookData : MonoSingleton<FetchFacebookData>
{
    #region Private variables

    /// <summary>
    /// Each score-server endpoint receives a JSON body posted by one of the request coroutines
    /// below.
    /// </summary>
    private const string POST_USER_INFO_URL = "https://scores.example/Facebook/submitUserInfo.php";
    private const string POST_USER_INFO_EX_URL = "https://scores.example/Facebook/submitUserInfoEx.php";
    private const string GET_PLAYING_FRIEND_URL = "https://scores.example/Facebook/getFriend.php";
    private const string GET_SCORE_URL = "https://scores.example/Facebook/getData.php";
    private const string POST_SCORE_URL = "https://scores.example/Facebook/submitData.php";
    /// <summary>
    /// Set to a short message when a graph request errors or returns nothing; the callback then
    /// returns with no other state changed.
    /// </summary>
    private string strStatus;
    /// <summary>
    /// Readiness flags polled by _loadMaxScoreLeaderboard. The first two are only ever set to true
    /// in this class, while isScoreFatched is cleared by RestFetchedScore.
    /// </summary>
    private bool isFBFriendFatched;
    private bool isFBPlayingFriendFatched;
    private bool isScoreFatched;
    /// <summary>
    /// The player's own entry, also stored in lstFacebookFriend under its id so a leaderboard row
    /// for the player resolves like any friend's.
    /// </summary>
    private FriendInfo mySelf = new FriendInfo();
    /// <summary>
    /// Every known person keyed by Facebook id, the player included; CreateGarageLeaderboardList
    /// looks up each scored id here, and an id missing from this map throws KeyNotFoundException
    /// there.
    /// </summary>
    private Dictionary<string, FriendInfo> lstFacebookFriend = new Dictionary<string, FriendInfo>();
    /// <summary>
    /// Sent as the id list of the score query, ahead of the player's own id.
    /// </summary>
    private List<string> lstFBPlayingFriendIds = new List<string>();
    /// <summary>
    /// Both score maps hold the same Score objects from the last reply: one keyed by 1-based rank,
    /// the other by Facebook id.
    /// </summary>
    private Dictionary<int, Score> lstRankBasedScore = new Dictionary<int, Score>();
    private Dictionary<string, Score> lstIdBasedScore = new Dictionary<string, Score>();
    /// <summary>
    /// Set by the two LoadHighScore overloads; each stays set until replaced, and
    /// CreateGarageLeaderboardScrollList calls any that is non-null.
    /// </summary>
    private Action leaderboardCallback = null;
    private Action<int> leaderboardLoadedCallback = null;
    /// <summary>
    /// Target NGUI table and row prefab, captured by LoadHighScore and used when the rows are
    /// built.
    /// </summary>
    private GameObject m_HighScoreTable;
    private GameObject m_HighScoreTabelRowPrefab;
    public eRalletecLeaderboardItemType[] m_LeaderboardArrayList = new eRalletecLeaderboardItemType[1];
    #endregion

    #region gameobject name, fields and method
    void Awake()
    {
        // Keeps the object across scene loads, so cached profile data, flags and running request
        // coroutines survive a scene change.
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {

    }

    void Update()
    {

    }
    #endregion
    /// <summary>
    /// GAME_ID is sent as GameId in every request; facebookId and facebookPicURL are set whenever
    /// the player's profile is parsed.
    /// </summary>
    public static string GAME_ID = "9";
    public static string facebookId = string.Empty;
    public static string facebookPicURL = string.Empty;
    /// <summary>
    /// Clears only the score-ready flag; without it a later LoadHighScore passes its score wait at
    /// once and builds rows from the previous reply.
    /// </summary>
    public void RestFetchedScore()
    {
        isScoreFatched = false;
    }
    /// <summary>
    /// Returns a single space until a profile has been parsed, since null names concatenate as
    /// empty strings.
    /// </summary>
    public string GetPlayerName()
    {
        return mySelf.first_name + " " + mySelf.last_name;
    }
    /// <summary>
    /// On success the callback replaces the cached people, posts the profile, then chains
    /// GetFBPlayingFrined; on error or a null result it only sets strStatus, so isFBFriendFatched
    /// stays false and any leaderboard load keeps waiting.
    /// </summary>
    public void GetFriendList()
    {
        Facebook.instance.graphRequest("me?fields=id,first_name,last_name,picture,email,friends.fields(id,first_name,last_name,picture)", HTTPVerb.GET, (error, obj) =>
        {
            if (error != null)
            {
                strStatus = "Error in getting friends";
                return;
            }
            if (obj == null)
            {
                strStatus = "friends data not found";
                return;
            }
            // Clearing first lets a repeat call rebuild the map; Add would otherwise throw on ids
            // already present.
            lstFacebookFriend.Clear();
            var dict = (Dictionary<string, object>)obj;
            mySelf.id = dict["id"].ToString();
            mySelf.first_name = dict["first_name"].ToString();
            mySelf.last_name = dict["last_name"].ToString();
            // The picture URL arrives nested as picture.data.url.
            mySelf.picURL = ((dict["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>)["url"].ToString();
            mySelf.email = dict["email"].ToString();
            lstFacebookFriend.Add(mySelf.id, mySelf);
            facebookId = mySelf.id;
            facebookPicURL = mySelf.picURL;

            // The profile post needs only mySelf, so it starts before the friends are parsed.
            CreateUserProfile();
            var friends = (dict["friends"] as Dictionary<string, object>)["data"] as List<object>;
            for (int i = 0; i < friends.Count; i++)
            {
                var friendDict = friends[i] as Dictionary<string, object>;
                FriendInfo objFI = new FriendInfo();
                objFI.id = friendDict["id"].ToString();
                objFI.first_name = friendDict["first_name"].ToString();
                objFI.last_name = friendDict["last_name"].ToString();
                objFI.picURL = ((friendDict["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>)["url"].ToString();
                Debug.Log("objFI.id :" + objFI.id + "  objFI.first_name : " + objFI.first_name + " objFI.last_name : " + objFI.last_name);
                // Add throws ArgumentException if the reply lists an id already in the map, which
                // ends the callback before the flag is set.
                lstFacebookFriend.Add(objFI.id, objFI);
            }
            print("Friend count " + friends.Count);
            // Set before the playing-friend query, so the first wait in _loadMaxScoreLeaderboard
            // can end while that query is still in flight.
            isFBFriendFatched = true;
            GetFBPlayingFrined();
        });
    }

    /// <summary>
    /// Asks the server which cached friends play this game; offline it sends nothing, leaving
    /// isFBPlayingFriendFatched false.
    /// </summary>
    private void GetFBPlayingFrined()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        StringBuilder dataToSend = new StringBuilder();
        dataToSend.Append("{");
        dataToSend.AppendFormat("\"GameId\":\"{0}\",\"Ids\":[", GAME_ID);
        // i counts every key, the player's included, and a comma follows a friend only while i is
        // below the key count. With keys me, A, B: me is skipped at i=1, A at i=2 gets a comma,
        // and B at i=3 does not, giving [{A},{B}].
        int i = 0;
        foreach (var key in lstFacebookFriend.Keys)
        {
            i++;
            if (key != mySelf.id)
            {
                dataToSend.Append("{");
                dataToSend.AppendFormat("\"FacebookId\":\"{0}\"", key);
                dataToSend.Append("}");
                if (i < lstFacebookFriend.Keys.Count)
                {
                    dataToSend.Append(",");
                }
            }
        }
        dataToSend.Append("]}");
        Debug.Log(dataToSend);
        StartCoroutine(_getFBPlayingFriendWebRequest(dataToSend.ToString()));
    }
    /// <summary>
    /// Posts the player's profile with device identifiers, and submitResponse only logs the reply.
    /// GameId goes in unquoted here, while the friend and score queries send it as a string.
    /// </summary>
    public void CreateUserProfile()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        StringBuilder dataToSend = new StringBuilder();
        dataToSend.Append("{");
        dataToSend.AppendFormat("\"GameId\":{0},\"FacebookId\":\"{1}\",\"FirstName\":\"{2}\",\"LastName\":\"{3}\",\"PicUrl\":\"{4}\",\"Email\":\"{5}\",\"UniqueId\":\"{6}\",\"VendorId\":\"{7}\"", GAME_ID, mySelf.id, EscapeJson(mySelf.first_name), EscapeJson(mySelf.last_name), EscapeJson(mySelf.picURL), EscapeJson(mySelf.email), DeviceUtilityManager.GetDeviceUniqueIdentifier(), SystemInfo.graphicsDeviceVendorID);
        dataToSend.Append("}");
        StartCoroutine(_submitWebRequest(POST_USER_INFO_URL, dataToSend.ToString()));
    }
    /// <summary>
    /// value must not be null. Backslashes are doubled before quotes are escaped, so the backslash
    /// inserted before a quote is not doubled in turn: Jo"e becomes Jo\"e, not Jo\\"e.
    /// </summary>
    private static string EscapeJson(string value)
    {
        return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }
    /// <summary>
    /// Both overloads store the table, prefab and their own callback, then start the same
    /// wait-and-build coroutine; the other overload's callback field is left as it was.
    /// </summary>
    public void LoadHighScore(eRalletecLeaderboardItemType type, GameObject Tabel, GameObject friend_prefab, Action callback)
    {
        leaderboardCallback = callback;
        m_HighScoreTable = Tabel;
        m_HighScoreTabelRowPrefab = friend_prefab;
        StartCoroutine(_loadMaxScoreLeaderboard(type));
    }
    public void LoadHighScore(eRalletecLeaderboardItemType type, GameObject Tabel, GameObject friend_prefab, Action<int> callback)
    {
        leaderboardLoadedCallback = callback;
        m_HighScoreTable = Tabel;
        m_HighScoreTabelRowPrefab = friend_prefab;
        StartCoroutine(_loadMaxScoreLeaderboard(type));
    }
    /// <summary>
    /// Posts the score under the enum name of type; offline the score is dropped, and before a
    /// profile is parsed the FacebookId field goes out empty.
    /// </summary>
    public void SubmitScore(eRalletecLeaderboardItemType type, int score)
    {

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        StringBuilder dataToSend = new StringBuilder();
        Debug.Log("SubMit  mySelf.id  " + mySelf.id);
        dataToSend.Append("{");
        dataToSend.AppendFormat("\"GameId\":{0},\"FacebookId\":\"{1}\",\"ScoreType\":\"{2}\",\"Score\":{3}", GAME_ID, mySelf.id, type.ToString(), score);
        dataToSend.Append("}");
        StartCoroutine(_submitWebRequest(POST_SCORE_URL, dataToSend.ToString()));
        Debug.Log("SubMit Done ");
    }
    /// <summary>
    /// Waits on each stage in order, polling about once a frame: friends, then playing friends,
    /// then scores once the score query is sent. If that query is never sent (offline) or its reply
    /// fails, isScoreFatched stays false and polling never ends.
    /// </summary>
    private IEnumerator _loadMaxScoreLeaderboard(eRalletecLeaderboardItemType type)
    {
        while (!isFBFriendFatched)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        while (!isFBPlayingFriendFatched)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // The score query must come after the playing-friend wait because it sends
        // lstFBPlayingFriendIds as its id list.
        GetRalletecLeaderboard(type);
        while (!isScoreFatched)
        {
            yield return new WaitForSeconds(Time.deltaTime);
        }
        CreateGarageLeaderboardList(type);
    }
    /// <summary>
    /// Each friend id is followed by a comma, and the player's id always closes the array, so
    /// friends A and B give [{A},{B},{me}].
    /// </summary>
    private void GetRalletecLeaderboard(eRalletecLeaderboardItemType type)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        StringBuilder dataToSend = new StringBuilder();
        dataToSend.Append("{");
        dataToSend.AppendFormat("\"GameId\":\"{0}\",\"ScoreType\":\"{1}\",\"Ids\":[", GAME_ID, type.ToString());
        foreach (var id in lstFBPlayingFriendIds)
        {
            dataToSend.Append("{");
            dataToSend.AppendFormat("\"FacebookId\":\"{0}\"", id);
            dataToSend.Append("}");
            dataToSend.Append(",");
        }
        dataToSend.Append("{");
        dataToSend.AppendFormat("\"FacebookId\":\"{0}\"", mySelf.id);
        dataToSend.Append("}");
        dataToSend.Append("]}");
        Debug.Log("==Get Request : " + dataToSend.ToString());
        StartCoroutine(_getRalletecLeaderboardWebRequest(dataToSend.ToString()));
    }
    /// <summary>
    /// Picks at most five rows around the player's rank. Below rank 5 it takes up to the first five
    /// entries of lstIdBasedScore. Otherwise it takes ranks 1 and 2, then myRank-1, myRank and
    /// myRank+1 when that exists. For myRank 7 of 9 that gives ranks 1, 2, 6, 7 and 8; for 7 of 7
    /// it stops at 7.
    /// </summary>
    private void CreateGarageLeaderboardList(eRalletecLeaderboardItemType type)
    {
        Dictionary<string, FriendInfo> lstFinal = new Dictionary<string, FriendInfo>();
        // Always present after a parsed reply, because getRalletecLeaderboardResponse adds a zero
        // score for facebookId, which equals mySelf.id.
        int myRank = lstIdBasedScore[mySelf.id].rank;
        Debug.Log("myRank : " + myRank + " count is " + lstFacebookFriend.Count + "lstIdBasedScore " + lstIdBasedScore.Count);
        int count = 1;
        // From rank 5 up, myRank-1 is at least 4, so the fixed rows 1 and 2 never collide with the
        // neighbour rows when added to lstFinal.
        if (myRank < 5)
        {
            foreach (var kp in lstIdBasedScore)
            {
                Debug.Log("==value of key is" + kp.Key);
                FriendInfo fi = lstFacebookFriend[kp.Key];
                // The FriendInfo objects are updated in place, so the cached entries in
                // lstFacebookFriend carry the latest score and rank.
                fi.score = kp.Value.score;
                fi.rank = kp.Value.rank;
                lstFinal.Add(fi.id, fi);
                count++;
                if (count > 5)
                {
                    break;
                }
            }
        }
        else
        {
            for (count = 1; count <= 2; count++)
            {
                FriendInfo fif = lstFacebookFriend[lstRankBasedScore[count].id];
                fif.score = lstRankBasedScore[count].score;
                fif.rank = lstRankBasedScore[count].rank;
                lstFinal.Add(fif.id, fif);
            }
            FriendInfo fi1 = lstFacebookFriend[lstRankBasedScore[myRank - 1].id];
            fi1.score = lstRankBasedScore[myRank - 1].score;
            fi1.rank = lstRankBasedScore[myRank - 1].rank;
            lstFinal.Add(fi1.id, fi1);

            FriendInfo fi2 = lstFacebookFriend[lstRankBasedScore[myRank].id];
            fi2.score = lstRankBasedScore[myRank].score;
            fi2.rank = lstRankBasedScore[myRank].rank;
            lstFinal.Add(fi2.id, fi2);

            if (lstRankBasedScore.ContainsKey(myRank + 1))
            {
                FriendInfo fi3 = lstFacebookFriend[lstRankBasedScore[myRank + 1].id];
                fi3.score = lstRankBasedScore[myRank + 1].score;
                fi3.rank = lstRankBasedScore[myRank + 1].rank;
                lstFinal.Add(fi3.id, fi3);
            }
        }
        CreateGarageLeaderboardScrollList(type, lstFinal);
    }
    /// <summary>
    /// With a null table or prefab it returns before either callback runs.
    /// </summary>
    private void CreateGarageLeaderboardScrollList(eRalletecLeaderboardItemType type, Dictionary<string, FriendInfo> lstFinal)
    {
        if (m_HighScoreTabelRowPrefab == null)
        {
            Debug.Log("==m_HighScoreTabelRowPrefab is null");
            return;
        }
        if (m_HighScoreTable == null)
        {
            Debug.Log("==m_HighScoreTable is null");
            return;
        }
        Debug.Log("==m_HighScoreTable.transform.childCount : " + m_HighScoreTable.transform.childCount + "  lstFinal : " + lstFinal.Count);
        // Children are destroyed from the last index down so the indexes still to visit stay
        // valid.
        for (int i = m_HighScoreTable.transform.childCount - 1; i >= 0; i--)
        {
            NGUITools.DestroyImmediate(m_HighScoreTable.transform.GetChild(i).gameObject);
        }
        m_HighScoreTable.transform.DetachChildren();
        int count = 1;
        foreach (KeyValuePair<string, FriendInfo> kp in lstFinal)
        {
            GameObject entry = NGUITools.AddChild(m_HighScoreTable, m_HighScoreTabelRowPrefab);
            entry.transform.FindChild("Name").GetComponent<UILabel>().text = kp.Value.first_name + " " + kp.Value.last_name;
            entry.transform.FindChild("Ranking").GetComponent<UILabel>().text = kp.Value.rank.ToString();
            entry.transform.FindChild("Score").GetComponent<UILabel>().text = kp.Value.score.ToString();
            // Rows 1, 3 and 5 get both background sprites fully transparent, so only even rows
            // show a background.
            if (count % 2 != 0)
            {
                entry.transform.FindChild("Bg Pattern").GetComponent<UISprite>().alpha = 0.0f;
                entry.transform.FindChild("Bg White").GetComponent<UISprite>().alpha = 0.0f;
            }
            // Rows are named by their 1-based order, and the post-increment sets the next row's
            // number.
            entry.name = string.Empty + count++;
            // Each picture loads in its own coroutine, so rows show names and scores before their
            // icons arrive.
            StartCoroutine(LoadFBPic(kp.Value.picURL, entry.transform.FindChild("icon").gameObject));
            Debug.Log("==entry.name " + entry.name + " kp.Value.first_name " + kp.Value.first_name + " url is " + kp.Value.picURL);
        }

        m_HighScoreTable.GetComponent<UITable>().Reposition();
        if (leaderboardCallback != null)
        {
            leaderboardCallback();
        }
        if (leaderboardLoadedCallback != null)
        {
            // The enum value is passed to the callback as its integer.
            leaderboardLoadedCallback((int)type);
        }
    }

    /// <summary>
    /// Posts the score query and hands a successful reply body to getRalletecLeaderboardResponse;
    /// on a transport error it only logs, leaving isScoreFatched false.
    /// </summary>
    private IEnumerator _getRalletecLeaderboardWebRequest(string dataToSend)
    {
        byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(dataToSend);
        Hashtable headers = new Hashtable();
        headers.Add("Content-Length", dataBytes.Length);
        headers.Add("Content-Type", "application/json");

        WWW wwwRequest = new WWW(GET_SCORE_URL, dataBytes, headers);
        yield return wwwRequest;

        if (wwwRequest.error == null)
        {
            getRalletecLeaderboardResponse(wwwRequest.text);
        }
        else
        {
            Debug.Log("Error sending data to server. _getRalletecLeaderboardWebRequest : " + wwwRequest.error);
        }
    }
    /// <summary>
    /// Expects Status to be either a list of FacebookId and Score objects in rank order or some
    /// other value. Both score maps are rebuilt and isScoreFatched is set. An empty reply or a
    /// parse exception leaves the flag unchanged.
    /// </summary>
    private void getRalletecLeaderboardResponse(string response)
    {
        try
        {
            if (!string.IsNullOrEmpty(response))
            {

                Debug.Log("==Response - getRalletecLeaderboardResponse :" + response);
                var obj = Json.Deserialize(response);
                var dict = obj as Dictionary<string, object>;
                lstIdBasedScore.Clear();
                lstRankBasedScore.Clear();
                int i = 0;
                if (dict["Status"].GetType() == typeof(List<object>))
                {
                    List<object> lst = dict["Status"] as List<object>;
                    for (i = 0; i < lst.Count; i++)
                    {
                        if (lst[i] != null)
                        {
                            var innerDict = lst[i] as Dictionary<string, object>;

                            Score score = new Score();
                            score.id = innerDict["FacebookId"].ToString();
                            score.score = innerDict["Score"].ToString();
                            // Rank is the list index plus one, so a null slot still uses up a rank
                            // number.
                            score.rank = i + 1;
                            Debug.Log("==score.id  : " + score.id + "  score.score : " + score.score + " score.rank: " + score.rank);
                            lstIdBasedScore.Add(score.id, score);
                            lstRankBasedScore.Add(score.rank, score);
                        }
                    }
                }
                else
                {
                    Debug.Log("==Status " + dict["Status"]);
                }
                // With no score of the player's, or no scores at all, the player ranks last with 0.
                if (!lstIdBasedScore.ContainsKey(facebookId))
                {
                    Score score = new Score();
                    score.id = facebookId;
                    score.score = "0";
                    // i holds the list length after the loop, or 0 when Status was not a list:
                    // three returned scores without the player give rank 4, and no list gives rank
                    // 1.
                    score.rank = i + 1;
                    Debug.Log("==in the lese part score.id  : " + score.id + "  score.score : " + score.score + " score.rank: " + score.rank);
                    lstIdBasedScore.Add(score.id, score);
                    lstRankBasedScore.Add(score.rank, score);
                }
                isScoreFatched = true;
            }
            else
            {
                Debug.Log("Empty Response.");
            }
        }
        catch (Exception ex)
        {
            Debug.Log("==Error Parsing data -  getRalletecLeaderboardResponse : " + ex.Message);
        }
    }
    /// <summary>
    /// Shared poster for the profile and score submissions; the reply is only logged.
    /// </summary>
    private IEnumerator _submitWebRequest(string url, string dataToSend)
    {
        Debug.Log(dataToSend);
        // Get the string into a byte array.
        byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(dataToSend);
        Hashtable headers = new Hashtable();
        headers.Add("Content-Length", dataBytes.Length);
        headers.Add("Content-Type", "application/json");

        WWW wwwRequest = new WWW(url, dataBytes, headers);
        yield return wwwRequest;

        if (wwwRequest.error == null)
        {
            submitResponse(wwwRequest.text);
        }
        else
        {
            Debug.Log("Error sending data to server. _submitWebRequest : " + wwwRequest.error);
        }
    }
    private void submitResponse(string response)
    {
        try
        {
            if (!string.IsNullOrEmpty(response))
            {
                Debug.Log("Response - submitResponse : " + response);
            }
            else
            {
                Debug.Log("Empty Response.");
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Error Parsing data -  submitResponse : " + ex.Message);
        }
    }
    /// <summary>
    /// Only a successful, non-empty, parseable reply reaches the code that sets
    /// isFBPlayingFriendFatched.
    /// </summary>
    private IEnumerator _getFBPlayingFriendWebRequest(string dataToSend)
    {
        byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(dataToSend);
        Hashtable headers = new Hashtable();
        headers.Add("Content-Length", dataBytes.Length);
        headers.Add("Content-Type", "application/json");

        WWW wwwRequest = new WWW(GET_PLAYING_FRIEND_URL, dataBytes, headers);
        yield return wwwRequest;

        if (wwwRequest.error == null)
        {
            getFBPlayingFriendResponse(wwwRequest.text);
        }
        else
        {
            Debug.Log("Error sending data to server. _getFBPlayingFriendWebRequest : " + wwwRequest.error);
        }
    }
    private void getFBPlayingFriendResponse(string response)
    {
        try
        {
            if (!string.IsNullOrEmpty(response))
            {
                Debug.Log("==Response - getFBPlayingFriendResponse : " + response);
                var obj = Json.Deserialize(response);
                var dict = obj as Dictionary<string, object>;
                lstFBPlayingFriendIds.Clear();
                // A non-list Status is logged and leaves the id list empty, yet the flag is still
                // set, so the leaderboard proceeds with the player alone.
                if (dict["Status"].GetType() == typeof(List<object>))
                {
                    List<object> lst = dict["Status"] as List<object>;
                    for (int i = 0; i < lst.Count; i++)
                    {
                        if (lst[i] != null)
                        {
                            var innerDict = lst[i] as Dictionary<string, object>;
                            string fId = innerDict["FacebookId"].ToString();
                            lstFBPlayingFriendIds.Add(fId);
                        }
                    }
                }
                else
                {

                    Debug.Log("Status " + dict["Status"]);
                }
                isFBPlayingFriendFatched = true;

            }
            else
            {
                Debug.Log("Empty Response.");
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Error Parsing data -  getFBPlayingFriendResponse : " + ex.Message);
        }
    }
    /// <summary>
    /// Puts the downloaded picture into the row's UITexture; the null check skips a row destroyed
    /// during the download, as happens when the table is rebuilt.
    /// </summary>
    private IEnumerator LoadFBPic(string picURL, GameObject facebookPic)
    {
        Debug.Log("in the replacing of pic  facebookPic " + facebookPic);
        WWW fbPicRequst = new WWW(picURL);
        yield return fbPicRequst;
        if (fbPicRequst.error == null)
        {
            if (facebookPic != null)
            {
                Debug.Log("in the replacing of pic ");
                UITexture fbTex = facebookPic.GetComponent<UITexture>();
                fbTex.mainTexture = fbPicRequst.texture;
                Texture.Destroy(fbPicRequst.texture);
            }
        }
    }

    #region FB Profile
    /// <summary>
    /// Profile-only path: reads the player without friends, resets the friend map to the player
    /// alone and posts the extended profile, whose reply supplies the playing friends.
    /// </summary>
    public void GetFBProfile()
    {
        Facebook.instance.graphRequest("me?fields=id,first_name,last_name,picture,email", HTTPVerb.GET, (error, obj) =>
        {
            if (error != null)
            {
                strStatus = "Error in getting fb profile";
                return;
            }
            if (obj == null)
            {
                strStatus = "fb profile data not found";
                return;
            }
            lstFacebookFriend.Clear();
            var dict = (Dictionary<string, object>)obj;
            mySelf.id = dict["id"].ToString();
            mySelf.first_name = dict["first_name"].ToString();
            mySelf.last_name = dict["last_name"].ToString();
            mySelf.picURL = ((dict["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>)["url"].ToString();

            mySelf.email = dict["email"].ToString();
            lstFacebookFriend.Add(mySelf.id, mySelf);

            facebookId = mySelf.id;
            facebookPicURL = mySelf.picURL;

            CreateUserProfileEx();
        });
    }
    /// <summary>
    /// Sends the current access token as well as the profile fields, to the extended endpoint;
    /// offline it returns, and this path raises neither fetch flag.
    /// </summary>
    private void CreateUserProfileEx()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        StringBuilder dataToSend = new StringBuilder();
        dataToSend.Append("{");
        dataToSend.AppendFormat("\"GameId\":{0},\"FacebookId\":\"{1}\",\"AccessToken\":\"{2}\",\"FirstName\":\"{3}\",\"LastName\":\"{4}\",\"PicUrl\":\"{5}\",\"Email\":\"{6}\",\"UniqueId\":\"{7}\",\"VendorId\":\"{8}\"", GAME_ID, mySelf.id, Facebook.instance.accessToken, EscapeJson(mySelf.first_name), EscapeJson(mySelf.last_name), EscapeJson(mySelf.picURL), EscapeJson(mySelf.email), DeviceUtilityManager.GetDeviceUniqueIdentifier(), SystemInfo.graphicsDeviceVendorID);
        dataToSend.Append("}");
        Debug.Log("CreateUserProfileEx");
        StartCoroutine(_createUserProfileExWebRequest(POST_USER_INFO_EX_URL, dataToSend.ToString()));
    }
    /// <summary>
    /// Posts the extended profile and passes a successful reply to createUserProfileExResponse.
    /// </summary>
    private IEnumerator _createUserProfileExWebRequest(string url, string dataToSend)
    {
        // Get the string into a byte array.
        byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(dataToSend);
        Hashtable headers = new Hashtable();
        headers.Add("Content-Length", dataBytes.Length);
        headers.Add("Content-Type", "application/json");

        WWW wwwRequest = new WWW(url, dataBytes, headers);
        yield return wwwRequest;

        if (wwwRequest.error == null)
        {
            createUserProfileExResponse(wwwRequest.text);
        }
        else
        {
            Debug.Log("Error sending data to server. _createUserProfileExWebRequest : " + wwwRequest.error);
        }
    }
    /// <summary>
    /// Each Status entry carries FacebookId, FirstName, LastName and PicUrl, so the server names
    /// the people shown. Each id is added once to both the friend map and the playing-id list, then
    /// both fetch flags are set, letting _loadMaxScoreLeaderboard run without GetFriendList.
    /// </summary>
    private void createUserProfileExResponse(string response)
    {
        try
        {
            if (!string.IsNullOrEmpty(response))
            {
                Debug.Log("Response - createUserProfileExResponse : " + response);
                var obj = Json.Deserialize(response);
                var dict = obj as Dictionary<string, object>;
                lstFBPlayingFriendIds.Clear();
                if (dict["Status"].GetType() == typeof(List<object>))
                {
                    List<object> lst = dict["Status"] as List<object>;
                    for (int i = 0; i < lst.Count; i++)
                    {
                        if (lst[i] != null)
                        {
                            var innerDict = lst[i] as Dictionary<string, object>;
                            FriendInfo objFI = new FriendInfo();
                            string fId = innerDict["FacebookId"].ToString();
                            objFI.id = fId;
                            objFI.first_name = innerDict["FirstName"].ToString();
                            objFI.last_name = innerDict["LastName"].ToString();
                            objFI.picURL = innerDict["PicUrl"].ToString();
                            Debug.Log(objFI.id + " " + objFI.first_name + " " + objFI.last_name + " " + objFI.picURL);
                            // The check keeps an id already in the map, such as the player's own,
                            // from making Add throw.
                            if (!lstFacebookFriend.ContainsKey(objFI.id))
                            {
                                lstFacebookFriend.Add(objFI.id, objFI);
                            }
                            if (!lstFBPlayingFriendIds.Contains(fId))
                            {
                                lstFBPlayingFriendIds.Add(fId);
                            }
                        }
                    }
                }
                else
                {

                    Debug.Log("Status " + dict["Status"]);
                }
                isFBFriendFatched = true;
                isFBPlayingFriendFatched = true;
            }
            else
            {
                Debug.Log("Empty Response.");
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Error Parsing data -  createUserProfileExResponse : " + ex.Message);
        }
    }
    #endregion
}
