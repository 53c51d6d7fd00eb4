// Stand-in for FacebookAndroid, Prime31's Facebook plug-in for Android (sign-in and posting). No such service is
// here: there is never a session, and a login or a post request is only recorded (Requests) and logged.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid
{
    /// <summary>The login and post requests made, in order ("login PERMISSIONS", "post LINK|NAME|IMAGE|CAPTION").</summary>
    public static readonly List<string> Requests = new List<string>();

    public static void init(string appId) { Debug.Log("FacebookAndroid.init " + appId); }

    /// <summary>Never signed in.</summary>
    public static bool isSessionValid() { return false; }

    public static void loginWithRequestedPermissions(string[] permissions) { Record("login " + string.Join(",", permissions)); }

    public static void showPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption)
    {
        Record("post " + link + "|" + linkName + "|" + linkToImage + "|" + caption);
    }

    static void Record(string request)
    {
        Requests.Add(request);
        Debug.Log("FacebookAndroid: " + request + " (no Facebook here)");
    }
}
