// Stand-in for SocialManager, the game's wrapper of the iOS social services (Game Center). No such service is
// here and the game calls none of it: it only hands over the release flag.
public static class SocialManager
{
    /// <summary>Release build (set by Property.init).</summary>
    public static bool ReleaseFlag;
}
