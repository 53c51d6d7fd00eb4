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

    [Fact]
    public void ItemsThePhoneGrantsShowInTheItemDialogAndCanBeUsed()
    {
        Host host = Game.AtFirstThrow();
        Game.Run(host, "tap Item0SelectButton", "wait 0.5", "tap GutterButton", "wait 1", "tap GutterBuyButton");
        Assert.Equal(STATE.SHOP, GameManager.GetState());      // none held: the shop
        Assert.Contains("RequestPurchase 0", Native.Calls);
        host.Do("wait 1");
        Assert.Equal(0, Data.GetItemCount(0));                  // unpaid: nothing granted
        Data.SetItemCount(0, 3);                                // the phone side's purchase of 3
        Data.SetPurchasedItemCount(0, 3);
        host.Do("wait 0.1");
        Assert.Equal(0, Data.GetPurchasedItemCount(0));
        host.Do("tap ShopBackButton");
        host.Do("wait 1");
        Assert.Equal(STATE.ITEMDIALOG, GameManager.GetState());
        Assert.Contains("GutterNum: × 3", Host.Screen());
        Game.Run(host, "tap GutterButton", "wait 0.5", "tap UseButton", "wait 1");
        Assert.True(GameManager.Instance.StageMan.IsUpGuard());
        Assert.Equal(2, Data.GetItemCount(0));
        Assert.Empty(EngineHost.Exceptions);
    }
}
