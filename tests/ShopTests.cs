/*
 * Opens the shop from stage select and checks that the native shop menu button is shown, that the
 * ad product's buy button requests purchase 2 from Native, and that back returns to stage select
 * with the button hidden.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void FromStageSelectAProductAsksTheStoreAndBackReturns()
    {
        Host host = Game.AtStartMenu();
        Game.Run(host, "tap SinglePlayButton", "wait 1", "tap StoreButton", "wait 1");
        Assert.Equal(STATE.SHOP, GameManager.GetState());
        Assert.True(Native.ShopMenuButtonShown);
        Assert.Contains("AdTextDescription: ゲーム中の広告が表示されなくなります。", Host.Screen());
        host.Do("tap AdBuyButton");
        Assert.Contains("RequestPurchase 2", Native.Calls);
        host.Do("tap ShopBackButton");
        host.Do("wait 1");
        Assert.Equal(STATE.STAGE_SELECT, GameManager.GetState());
        Assert.False(Native.ShopMenuButtonShown);
        Assert.Empty(EngineHost.Exceptions);
    }
}
