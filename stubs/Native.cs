// Stand-in for Native, the game's C# face of the phone's native side (Android / iOS): in-app billing, the shop
// menu button, friend invites, analytics, the store review page, the developer's site, quitting and the audio
// focus. The phone side is not here. The billing answers unpaid and grants nothing (what the phone side would
// write back into the save data, a test writes itself); no invite is ever pending; the rest is logged, and
// recorded in Calls where a test needs to see it. Nothing here writes the save data.
using System.Collections.Generic;
using UnityEngine;

public static class Native
{
    /// <summary>Where goDeveloperSite and goReview lead (settings of this stand-in).</summary>
    public static string DeveloperSiteUrl = "https://developer.example/";
    public static string ReviewUrl = "market://details?id=jp.example.enzbowl";

    /// <summary>The requests made to the phone side, in order ("RequestPurchase 3", "TrackPageView /RankingPost", ...).</summary>
    public static readonly List<string> Calls = new List<string>();
    /// <summary>The shop menu button's state, as last set by SetShopMenuButton.</summary>
    public static bool ShopMenuButtonShown;
    /// <summary>What getSoundResume answers: 0, unless a test plays the phone telling that another app took the audio.</summary>
    public static int SoundResume;

    internal static void Reset()
    {
        Calls.Clear();
        ShopMenuButtonShown = false;
        SoundResume = 0;
    }

    static void Record(string call, string outcome)
    {
        Calls.Add(call);
        Debug.Log("Native." + call + outcome);
    }

    /// <summary>Asks the store for a product; the billing stand-in answers unpaid, so nothing is granted.</summary>
    public static void RequestPurchase(int productIndex) { Record("RequestPurchase " + productIndex, ": unpaid, nothing granted"); }

    public static void SetShopMenuButton(bool show)
    {
        ShopMenuButtonShown = show;
        Record("SetShopMenuButton " + show, "");
    }

    /// <summary>Asks whether an invite waits to be accepted: none ever does here.</summary>
    public static void RequestInviteCheck() { Record("RequestInviteCheck", ": no invite pending"); }
    public static void RequestInviteCreate() { Record("RequestInviteCreate", ""); }
    public static void ShowInviteInput() { Record("ShowInviteInput", ""); }

    public static void TrackPageView(string page) { Record("TrackPageView " + page, ""); }
    public static void TrackClearGame(int gameId) { Record("TrackClearGame " + gameId, ""); }
    public static void TrackGetZombieID(int zombieId) { Record("TrackGetZombieID " + zombieId, ""); }
    public static void TrackCompletePage(int page) { Record("TrackCompletePage " + page, ""); }

    public static void goDeveloperSite() { Application.OpenURL(DeveloperSiteUrl); }
    public static void goReview() { Application.OpenURL(ReviewUrl); }
    public static void applicationQuit() { Application.Quit(); }

    /// <summary>Non-zero when another application holds the audio focus.</summary>
    public static int getSoundResume() { return SoundResume; }
}
