// The host: stands in for the phone that runs the game. Filled by the issue "The start".
public static class Program
{
    public static int Main(string[] args)
    {
        Property.ApiUrl = RankingServer.Start();   // the ranking server's stand-in, on this machine
        System.Console.WriteLine("The host has no main layout to load yet.");
        return 0;
    }
}
