using UnityEngine;

/// <summary>
/// Plain data record for one friend, filled in by other code; it has no behaviour of its own.
/// </summary>
public class FriendInfo
{
    /// <summary>
    /// FaceBook user id
    /// </summary>
    public string id;
    /// <summary>
    /// FaceBook user first_name of the friend
    /// </summary>
    public string first_name;
    /// <summary>
    /// FaceBook user last_name of the friend
    /// </summary>
    public string last_name;
    /// <summary>
    /// FaceBook user profile picture url of the friend
    /// </summary>
    public string picURL;
    /// <summary>
    /// FaceBook user email of the friend
    /// </summary>
    public string email;
    /// <summary>
    /// FaceBook user profile picture of the friend in Texture2D format
    /// </summary>
    public Texture2D pic;
    /// <summary>
    /// High score of the friend
    /// </summary>
    public string score;
    /// <summary>
    /// FaceBook user rank of the friend
    /// </summary>
    public int rank;
    /// <summary>
    ///FaceBook user newsfeed about the friend
    /// </summary>
    public string newsfeed;
    /// <summary>
    /// Flag to know friend msg status
    /// </summary>
    public bool isGiftSent;
}

/// <summary>
/// One leaderboard entry; the score is a string, the same as in FriendInfo.
/// </summary>
public class Score
{
    /// <summary>
    /// FaceBook user ID
    /// </summary>
    public string id;
    /// <summary>
    /// FaceBook score
    /// </summary>
    public string score;
    /// <summary>
    /// FaceBook user rank
    /// </summary>
    public int rank;
}
