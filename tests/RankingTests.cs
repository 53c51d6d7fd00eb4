/*
 * Sends a game's ranking points to a local RankingServer, whose address is put in Property.ApiUrl,
 * and reads back the ranking screen. A send while the server is stopped keeps the dialog open and
 * logs no page view. Once the server is restarted, a rival entry of 250 is posted directly over
 * HTTP, so the player's 180 ranks second. The finally block stops the server even when an
 * assertion fails.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class RankingTests
{
    [Fact]
    public void PointsSentAfterAGameRankWithAnotherPlayersAndAPostToAStoppedServerKeepsTheDialog()
    {
        Host host = Game.AtFirstThrow();
        Property.ApiUrl = RankingServer.Start();
        try
        {
            Game.Play(host, ResultTests.Nines);                 // 180 ranking points
            ResultTests.Run(host, ResultTests.RankingDialogUp);
            RankingServer.Stop();
            host.Do("tap SendButton");
            host.Do("wait 1");
            Assert.Equal(STATE.RANKINGDIALOG, GameManager.GetState());
            Assert.Contains("SendButton: SEND", Host.Screen());
            Assert.DoesNotContain("TrackPageView /RankingPost", Native.Calls);

            Property.ApiUrl = RankingServer.Start();
            // The rival is posted under the app's id and the normal ranking id.
            // EnsureSuccessStatusCode fails the test if the server refuses the post.
            using (HttpClient client = new HttpClient())
                client.PostAsync(Property.ApiUrl + "ranking", new FormUrlEncodedContent(new Dictionary<string, string> {
                    { "app_id", Property.APP_ID + "" }, { "ranking_id", Property.RANKING_ID_NORMAL + "" }, { "name", "Rival" }, { "point", "250" } }))
                    .Result.EnsureSuccessStatusCode();
            host.Do("tap SendButton");
            ResultTests.Run(host, ResultTests.AtButtons);         // the dialog closed
            Assert.Contains("TrackPageView /RankingPost", Native.Calls);

            host.Do("tap RankingButton");
            host.Do("wait 1");
            string me = Data.GetUserName();
            // The ranking lines are those between TitleText and RankingBackButton; they are joined
            // with | so that one comparison checks all of them.
            List<string> rows = Host.Screen().Split('\n').SkipWhile(l => !l.StartsWith("TitleText")).Skip(1).TakeWhile(l => !l.StartsWith("RankingBackButton")).ToList();
            // Only two entries exist, so the third rank of the top list has no name or point.
            Assert.Equal("Rank: 1|Name: Rival|Point: 250|Rank: 2|Name: " + me + "|Point: 180|Rank: 3|"      // the top three
                + "Rank: 1|Name: Rival|Point: 250|Rank: 2|Name: " + me + "|Point: 180", string.Join("|", rows));   // around the player
            host.Do("tap RankingBackButton");
            host.Do("wait 1");
            Assert.Equal(STATE.RESULT, GameManager.GetState());
            Assert.Empty(EngineHost.Exceptions);
        }
        finally
        {
            RankingServer.Stop();
        }
    }
}
