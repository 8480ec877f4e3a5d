/*
 * Runs a two-stage Facebook login on Android. First comes a login with read permissions, then a
 * re-authorization that asks for publish permissions, and progress is reported through static
 * events. The logged-in flag, the authorized flag and the user id are static fields mirrored to
 * PlayerPrefs keys, so they persist between runs. FB_Login subscribes to FacebookManager events.
 * An opened session runs fbLoggedIn, which requests "me" to store the id and then either asks for
 * publish permissions or goes straight to fbReAuthSucceeded, which requests "me" again and
 * compares ids. Failures clear the relevant flags and raise fbUserLoginFailed or
 * fbUserLoginWithoutReAuth, and FB_Logout clears everything and raises fbUserLogout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Facebook_Handler
{
    /// <summary>
    /// Created lazily by Instance, and FB_Init checks it so the native init runs only while no
    /// instance exists yet.
    /// </summary>
    static Facebook_Handler instance = null;

    /// <summary>
    /// These three fields mirror the PlayerPrefs keys FB_USER_LOGGEDIN, FB_USER_AUTHORISED and
    /// FB_LOGIN_ID, and each place that changes one also sets or deletes its key.
    /// </summary>
    static bool bIsUserLoggedIn = false;
    static bool bIsUserAuthorized = false;
    static string FB_LOGIN_ID;
    /// <summary>
    /// Shared by every instance because it is static, and it keeps the FacebookManager handlers
    /// from being subscribed twice.
    /// </summary>
    static bool bCallBackAdded = false;
    #region Menu Action call back events
    /// <summary>
    /// Each event is null-checked before it is raised, so having no subscribers is harmless.
    /// </summary>
    public static event Action<string> fbUserLoginFailed;
    public static event Action fbUserLogout;
    public static event Action fbUserLoginWithReAuth;
    public static event Action fbUserLoginWithoutReAuth;
    public static event Action fbNetworkError;
    #endregion

    public static Facebook_Handler Init()
    {
        return Instance;
    }
    public static Facebook_Handler GetInstance()
    {
        return Instance;
    }
    public static Facebook_Handler Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Facebook_Handler();
            }
            return instance;
        }
    }
    public Facebook_Handler()
    {
        if (Debug.isDebugBuild)
            MonoBehaviour.print("FB public FacebookLogin() ");

        bIsUserLoggedIn = PlayerPrefs.HasKey("FB_USER_LOGGEDIN");
        bIsUserAuthorized = PlayerPrefs.HasKey("FB_USER_AUTHORISED");
        FB_LOGIN_ID = PlayerPrefs.GetString("FB_LOGIN_ID", null);
    }

    /// <summary>
    /// Runs before the first use of the class, so static queries such as isUserLoggedIn see the
    /// persisted state even if no instance has been made.
    /// </summary>
    static Facebook_Handler()
    {
        if (Debug.isDebugBuild)
            MonoBehaviour.print("FB static FacebookLogin() ");

        bIsUserLoggedIn = PlayerPrefs.HasKey("FB_USER_LOGGEDIN");
        bIsUserAuthorized = PlayerPrefs.HasKey("FB_USER_AUTHORISED");
        FB_LOGIN_ID = PlayerPrefs.GetString("FB_LOGIN_ID", null);
    }

    /// <summary>
    /// Works only while no instance exists. On a device without the PB_ASYM_USER key, any native
    /// session is logged out once and the key is then set, so later runs keep their session.
    /// </summary>
    public static void FB_Init()
    {
        if (instance == null)
        {
            Init();
            FacebookAndroid.init();
            if (!PlayerPrefs.HasKey("PB_ASYM_USER"))
            {
                FacebookAndroid.logout();
                PlayerPrefs.SetInt("PB_ASYM_USER", 1);
            }
        }
    }

    /// <summary>
    /// User have logged in
    /// </summary>
    /// <returns></returns>
    public static bool isUserLoggedIn()
    {
        // A valid native session without the stored flag still counts as logged out here, and so
        // does the stored flag without a session.
        return FacebookAndroid.isSessionValid() && bIsUserLoggedIn;
    }

    public static bool isUserReAuthorized()
    {
        return FacebookAndroid.isSessionValid() && bIsUserAuthorized;
    }

    public static bool isUserLoggedInWithReAuthorization()
    {
        return FacebookAndroid.isSessionValid() && bIsUserLoggedIn && bIsUserAuthorized;
    }

    public static string GetFB_ID()
    {
        return FB_LOGIN_ID;
    }

    public bool IsNetworkAvailable()
    {
        return (Application.internetReachability != NetworkReachability.NotReachable);
    }

    #region Login,Authorize Calls
    public void FB_Login()
    {
        if (IsNetworkAvailable())
        {
            // Subscribing before the native login call ensures the sessionOpened and loginFailed
            // events reach this instance.
            AddCallbacks();

            bIsUserLoggedIn = PlayerPrefs.HasKey("FB_USER_LOGGEDIN");
            bIsUserAuthorized = PlayerPrefs.HasKey("FB_USER_AUTHORISED");
            FB_LOGIN_ID = PlayerPrefs.GetString("FB_LOGIN_ID", null);

            // With a valid session and the stored flag, the native login is skipped, and
            // fbLoggedIn re-checks permissions and refreshes the id.
            if (FacebookAndroid.isSessionValid() && bIsUserLoggedIn)
            {
                if (Debug.isDebugBuild)
                    MonoBehaviour.print("FB User already logged in");

                fbLoggedIn();
            }
            else
            {
                // Any partial state from an earlier session is wiped before a fresh login, so a
                // stale id or flag cannot survive it.
                bIsUserLoggedIn = false;
                bIsUserAuthorized = false;
                PlayerPrefs.DeleteKey("FB_USER_LOGGEDIN");
                PlayerPrefs.DeleteKey("FB_USER_AUTHORISED");
                PlayerPrefs.DeleteKey("FB_LOGIN_ID");
                FB_LOGIN_ID = null;
                if (Debug.isDebugBuild)
                    MonoBehaviour.print("FB User need to login");

                // Only read permissions are requested here; publish permissions are asked for
                // later, in fbUserDetail.
                string[] perms = new string[] { "user_games_activity", "email" };
                FacebookAndroid.loginWithReadPermissions(perms);
            }
        }
        else
        {
            if (Debug.isDebugBuild)
                MonoBehaviour.print("FB Network not available");


            // A missing network raises both events, the network error first, with the message
            // "Network not available".
            if (fbNetworkError != null) { fbNetworkError(); }
            if (fbUserLoginFailed != null) { fbUserLoginFailed("Network not available"); }
        }
    }

    void AddCallbacks()
    {
        // After RemoveCallbacks the flag is false, so the block below runs on every call, and this
        // remove-then-add leaves exactly one subscription per event.
        RemoveCallbacks();
        if (!bCallBackAdded)
        {
            bCallBackAdded = true;
            if (Debug.isDebugBuild)
                MonoBehaviour.print("FB AddCallbacks");

            FacebookManager.sessionOpenedEvent += fbLoggedIn;
            FacebookManager.loginFailedEvent += fbLoginFailed;
            FacebookManager.reauthorizationSucceededEvent += fbReAuthSucceeded;
            FacebookManager.reauthorizationFailedEvent += fbReAuthFailed;
        }
    }

    void RemoveCallbacks()
    {
        if (bCallBackAdded)
        {
            bCallBackAdded = false;

            if (Debug.isDebugBuild)
                MonoBehaviour.print("FB RemoveCallbacks");

            FacebookManager.sessionOpenedEvent -= fbLoggedIn;
            FacebookManager.loginFailedEvent -= fbLoginFailed;
            FacebookManager.reauthorizationSucceededEvent -= fbReAuthSucceeded;
            FacebookManager.reauthorizationFailedEvent -= fbReAuthFailed;
        }
    }
    #endregion

    #region Facebook callbacks
    public void fbLoggedIn()
    {
        MonoBehaviour.print("FB fbLoggedIn");
        // The first publish permission found sets the authorized flag and persists it; any other
        // permissions are only printed in debug builds.
        List<object> sessionPermissions = FacebookAndroid.getSessionPermissions();
        if (sessionPermissions != null)
        {
            foreach (string perm in sessionPermissions)
            {
                if (Debug.isDebugBuild)
                    MonoBehaviour.print(perm);
                if (perm == "publish_stream" || perm == "publish_actions")
                {
                    if (Debug.isDebugBuild)
                        MonoBehaviour.print("FB User already authorised");
                    bIsUserAuthorized = true;
                    PlayerPrefs.SetInt("FB_USER_AUTHORISED", 1);
                    break;
                }
            }
        }
        // The result arrives in fbUserDetail, which stores the id before any publish step.
        Facebook.instance.graphRequest("me", fbUserDetail);
    }

    void fbUserDetail(string error, object result)
    {
        if (Debug.isDebugBuild)
            MonoBehaviour.print("FB fbUserDetail");
        // An error or a null result goes to fbLoginFailed, which unsubscribes, raises
        // fbUserLoginFailed and logs out of the native session.
        if (error != null || result == null)
        {
            if (Debug.isDebugBuild)
                MonoBehaviour.print("FB fbUserDetail error");

            fbLoginFailed(error);
        }
        else
        {
            if (Debug.isDebugBuild)
                MonoBehaviour.print("FB fbUserDetail success");

            // The result is expected to be a dictionary with an "id" entry, and that id becomes
            // the reference checked later in verifyUserDetail.
            Dictionary<string, object> userinfo = (Dictionary<string, object>)result;
            string FBID = userinfo["id"].ToString();

            PlayerPrefs.SetString("FB_LOGIN_ID", FBID);
            FB_LOGIN_ID = FBID;
            bIsUserLoggedIn = true;
            PlayerPrefs.SetInt("FB_USER_LOGGEDIN", 1);

            if (Debug.isDebugBuild)
                MonoBehaviour.print("FB User FB_LOGIN_ID " + FB_LOGIN_ID);

            // If publish permission was already seen in fbLoggedIn, the re-authorization prompt is
            // skipped.
            if (bIsUserAuthorized)
            {
                fbReAuthSucceeded();
            }
            else
            {
                if (Debug.isDebugBuild)
                    MonoBehaviour.print("FB User need to re authorize");
                bIsUserAuthorized = false;
                PlayerPrefs.DeleteKey("FB_USER_AUTHORISED");
                string[] perms = new string[] { "publish_stream", "publish_actions" };
                // The outcome comes back through reauthorizationSucceededEvent or
                // reauthorizationFailedEvent, which AddCallbacks wired to the methods below.
                FacebookAndroid.reauthorizeWithPublishPermissions(perms, FacebookSessionDefaultAudience.Everyone);
            }
        }
    }

    public void fbLoginFailed(string error)
    {
        RemoveCallbacks();
        if (Debug.isDebugBuild)
            MonoBehaviour.print("FB User Login Failed");

        if (fbUserLoginFailed != null) { fbUserLoginFailed(error); }
        FacebookAndroid.logout();
    }

    public void fbReAuthSucceeded()
    {
        if (Debug.isDebugBuild)
            MonoBehaviour.print("FB User fbReAuthSucceeded");

        // Unsubscribing first keeps later session events from starting the flow again.
        RemoveCallbacks();
        List<object> sessionPermissions = FacebookAndroid.getSessionPermissions();
        if (sessionPermissions != null)
        {
            foreach (string perm in sessionPermissions)
            {
                if (Debug.isDebugBuild)
                    MonoBehaviour.print(perm);
                if (perm == "publish_stream" || perm == "publish_actions")
                {
                    bIsUserAuthorized = true;
                    PlayerPrefs.SetInt("FB_USER_AUTHORISED", 1);
                    break;
                }
            }


            // The authorized flag is not cleared before the scan. For example, permissions
            // ["email","publish_actions"] lead to verification, while ["email"] alone leads to
            // fbReAuthFailed unless fbLoggedIn had already set the flag.
            if (bIsUserAuthorized)
            {
                Facebook.instance.graphRequest("me", verifyUserDetail);
            }
            else
            {
                fbReAuthFailed("FB permissions rejected");
            }
        }
        else
        {
            // A null permission list is treated as granted, and verification goes ahead.
            bIsUserAuthorized = true;
            PlayerPrefs.SetInt("FB_USER_AUTHORISED", 1);
            Facebook.instance.graphRequest("me", verifyUserDetail);
        }
    }

    void verifyUserDetail(string error, object result)
    {
        if (Debug.isDebugBuild)
            MonoBehaviour.print("FB verifyUserDetail");

        // A failed "me" request keeps the login but drops authorization, and reports
        // fbUserLoginWithoutReAuth.
        if (error != null || result == null)
        {
            MonoBehaviour.print("FB verifyUserDetail error");
            bIsUserAuthorized = false;
            PlayerPrefs.DeleteKey("FB_USER_AUTHORISED");

            if (fbUserLoginWithoutReAuth != null) { fbUserLoginWithoutReAuth(); }
        }
        else
        {
            if (Debug.isDebugBuild)
                MonoBehaviour.print("FB verifyUserDetail success");

            Dictionary<string, object> userinfo = (Dictionary<string, object>)result;
            string FBID = userinfo["id"].ToString();
            // The id is compared with the one stored by fbUserDetail, and a mismatch means a
            // different account, which triggers a full logout.
            if (FBID != FB_LOGIN_ID)
            {
                if (Debug.isDebugBuild)
                    MonoBehaviour.print("FB AUTHORIZATION VERIFICATION FAILED");

                FB_Logout();
            }
            else
            {
                if (Debug.isDebugBuild)
                    MonoBehaviour.print("FB AUTHORIZATION VERIFIED");
                // When both flags hold, fbUserLoginWithReAuth is raised; otherwise no event is
                // raised on this path.
                if (bIsUserLoggedIn && bIsUserAuthorized)
                {
                    if (fbUserLoginWithReAuth != null) { fbUserLoginWithReAuth(); }
                }
            }
        }
    }

    public void fbReAuthFailed(string error)
    {
        if (Debug.isDebugBuild)
            MonoBehaviour.print("FB fbReAuthFailed");

        RemoveCallbacks();
        // Only authorization is cleared here; the logged-in flag and the id stay, so
        // isUserLoggedIn can still be true.
        bIsUserAuthorized = false;
        PlayerPrefs.DeleteKey("FB_USER_AUTHORISED");

        if (fbUserLoginWithoutReAuth != null) { fbUserLoginWithoutReAuth(); }
    }
    #endregion

    #region Implementation of Facebook Methods
    /// <summary>
    /// Logs out of the native session, clears all three fields and PlayerPrefs keys, unsubscribes
    /// and raises fbUserLogout. verifyUserDetail also calls it when the ids differ.
    /// </summary>
    public void FB_Logout()
    {
        if (Debug.isDebugBuild)
            MonoBehaviour.print("FB FB_Logout");

        FacebookAndroid.logout();
        bIsUserLoggedIn = false;
        bIsUserAuthorized = false;
        PlayerPrefs.DeleteKey("FB_USER_LOGGEDIN");
        PlayerPrefs.DeleteKey("FB_USER_AUTHORISED");
        PlayerPrefs.DeleteKey("FB_LOGIN_ID");
        FB_LOGIN_ID = null;
        RemoveCallbacks();
        if (fbUserLogout != null) { fbUserLogout(); }
    }

    #endregion
}
