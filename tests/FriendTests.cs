/*
 * Two tests drive the friend-invite rewards from a fresh save at the start menu. Each sets the
 * phone-side pending values straight into Data before the game's next frames read them. The first
 * checks that an accepted friend's code pays 10 of ball 3 once, behind the Friend button, and that
 * a later visit has no ID button. The second checks that the player's own invite reward arrives
 * with no tap at all, and which native calls the Invite and ID buttons make afterwards.
 */
using UnityEngine;
using Xunit;

public class FriendTests
{
    [Fact]
    public void TheInvitedRewardComesOnceAndHidesTheIDButton()
    {
        Host host = Game.AtStartMenu();
        Data.SetTempInvitedFlag(true);              // the phone side accepted a friend's code
        host.Do("tap FriendButton");
        host.Do("wait 1");
        Assert.Equal(STATE.INVITE_BONUS_FINISH, GameManager.GetState());
        Assert.Equal(10, Data.GetBallCount(3));
        Assert.Contains("InviteClose", Host.Screen());
        host.Do("tap InviteClose");
        host.Do("wait 1");
        Assert.Equal(STATE.FRIEND, GameManager.GetState());
        host.Do("tap FriendBackButton");
        host.Do("wait 1");
        host.Do("tap FriendButton");
        host.Do("wait 1");
        // Still 10 on the second visit, so the invited reward was not paid again.
        Assert.Equal(10, Data.GetBallCount(3));
        Assert.DoesNotContain("IDButton", Host.Screen());
        Assert.Contains("InviteButton", Host.Screen());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TheOwnInviteRewardComesOnceAndTheLastRewardStopsInvites()
    {
        Host host = Game.AtStartMenu();
        // Starting one short of ItemShop.INVITE_OWN_MAX with one invite pending makes this the
        // last reward.
        Data.SetInviteOwnCount(ItemShop.INVITE_OWN_MAX - 1);
        Data.SetTempInviteOwnCount(1);              // the phone side: someone used the player's code
        // A second of frames on the start menu is enough for the pending count to be paid out and
        // both counts cleared to 0.
        host.Do("wait 1");
        Assert.Equal(STATE.INVITE_OWN_BONUS_FINISH, GameManager.GetState());
        Assert.Equal(10, Data.GetBallCount(3));
        Assert.Equal(0, Data.GetTempInviteOwnCount());
        Assert.Equal(0, ItemShop.GetLastInviteOwnCount());
        host.Do("tap OwnInviteClose");
        host.Do("wait 1");
        Assert.Equal(STATE.START, GameManager.GetState());
        Assert.Equal(10, Data.GetBallCount(3));

        host.Do("tap FriendButton");
        host.Do("wait 1");
        host.Do("tap InviteButton");
        host.Do("tap IDButton");
        // The array comparison checks both length and order, so these two calls must be the only
        // ones recorded.
        Assert.Equal(new[] { "RequestInviteCheck", "ShowInviteInput" }, Native.Calls);
        Assert.Empty(EngineHost.Exceptions);
    }
}
