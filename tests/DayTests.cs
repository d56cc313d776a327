/*
 * Plays game days through the text commands of Program and checks the outcome in the game's
 * singletons and in the text that "show" returns. StartDay and Player.ToDay put a test in a
 * running Game scene. Drag, Serve, ServeOrders and WinTheDay turn play into drag commands on paths
 * under the game screen. Each command is followed by a "wait" before the next step, so the screens
 * it opens or closes have had time to change before the test acts or checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

/// <summary>A day of play in the Game scene the start builds, driven by drags and waits.</summary>
public class DayTests
{
    /// <summary>
    /// Drag prepends this to both ends, so "Counter/Base01" becomes
    /// "UICanvas/GameUI/Counter/Base01".
    /// </summary>
    const string Game = "UICanvas/GameUI/";

    static void StartDay(int day)
    {
        // Each call points GAME_DATA_DIR at a new empty temporary directory, so tests do not share
        // what is stored there.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory().FullName);
        Program.Start();
        // The waits give the intro time to show before Continue is tapped, and to close after it.
        Program.Execute("wait 4");
        Program.Execute("tap IntroCanvas/Continue");
        Program.Execute("wait 1");
        // The day is set before the scene loads, so it is already in place when Game starts.
        GameManager.currentDay = day;
        StandIn.LoadScene("Game");
        Program.Execute("wait 3");
    }

    /// <summary>
    /// Returns the command's reply; callers expect "ok" for a drag that landed.
    /// </summary>
    internal static string Drag(string from, string to)
    {
        return Program.Execute("drag " + Game + from + " " + Game + to);
    }

    /// <summary>Each order taking a cupcake gets one that fits: its items onto the crafting cake, the cake onto the order.</summary>
    internal static void ServeOrders()
    {
        // Three order slots, 0 to 2, matching the paths Slot0 to Slot2.
        for (int i = 0; i < 3; i++)
        {
            Order order = OrderManager.Instance.orders[i];
            if (!order.visible || !order.activated) continue;
            // A free order takes any cupcake, so a lone Base01 is made; other orders get exactly
            // their listed items.
            List<Item.Type> types = order.type == Order.ORDER_FREE ? new List<Item.Type> { Item.Type.Base01 } : order.types;
            foreach (Item.Type type in types) Assert.Equal("ok", Drag("Counter/" + type, "Crafting"));
            Assert.Equal("ok", Drag("Crafting/Cupcake", "Slot" + i + "/Order"));
        }
    }

    /// <summary>
    /// A day won shows its results on GoodJobUI and keeps the best; the shop (its tutorial the first
    /// time) returns to it; Continue leads to the next day, through the new item it unlocks.
    /// </summary>
    [Fact]
    public void WonDayShowsItsResultsThenShopAndContinueLeadToTheNextDaysNewItem()
    {
        // Player.ToDay brings the game to day 1; WinTheDay then plays until the results show.
        Player.ToDay(1);
        string shown = WinTheDay();

        Assert.True(GameManager.gameGain >= GameManager.goal);
        const string results = "UICanvas/GoodJobUI/UICanvas/";
        Assert.Contains(results + "Subtitle: Day 01 completed!", shown);
        Assert.Contains(results + "Coins: " + GameManager.gameMoney, shown);
        Assert.Contains(results + "Tips: " + GameManager.gameTips, shown);
        Assert.Contains(results + "Total: " + GameManager.gameGain, shown);
        // The bank holds exactly the day's gain, and winning day 1 moves maxPlayedDay on to 2.
        Assert.Equal(GameManager.gameGain, PrefManager.Instance.totalMoney);
        Assert.Equal(2, PrefManager.Instance.maxPlayedDay);
        // Day 1's best stars are stored at index 1.
        Assert.Equal(MoneyCounter.Instance.getStars(), PrefManager.Instance.daysMaxStars[1]);
        Assert.True(GoodJobUI.Instance.stars.stars[0].transform.localScale.x > 0);

        Player.Do("tap " + results + "Shop/Button Shop", "wait 4");
        // Coins and level are read before buying. For example, at level 0 the purchase should
        // raise Base02 to 1 and cost itemBuyPrice[0, 0].
        int coins = PrefManager.Instance.totalMoney, level = PrefManager.Instance.getItemLevel((int)Item.Type.Base02);
        Player.Do("tap UICanvas/Shop/Items/Base02", "wait 1");
        Assert.Equal(level + 1, PrefManager.Instance.getItemLevel((int)Item.Type.Base02));
        Assert.Equal(coins - ItemsManager.itemBuyPrice[0, level], PrefManager.Instance.totalMoney);
        Player.Do("tap UICanvas/Shop/Button Back", "wait 4");
        Assert.True(PrefManager.Instance.shopTutoPassed.val);
        Assert.Contains("stage UICanvas/GoodJobUI", Player.Do("show"));
        // Continue leads to day 2, which first shows the item it unlocks (Cream 1). Closing that
        // starts the day at 0 of a 50 goal.
        Assert.Contains("UICanvas/NewItemUI/Name: Cream 1", Player.Do("tap " + results + "Continue/Button Continue", "wait 4", "show"));
        Assert.Contains("UICanvas/GameUI/Goal/Label: 0/50", Player.Do("tap UICanvas/NewItemUI/Button Continue", "wait 5", "show"));
        Assert.Equal(2, GameManager.currentDay);
        Assert.True(GameUI.Instance.isRunning());
    }

    static string WinTheDay()
    {
        // Gives up after 80 rounds of serving then waiting a second, stopping early once GoodJobUI
        // shows. The final 5 seconds let the results fill in.
        for (int s = 0; s < 80 && !GoodJobUI.Instance.visible; s++)
        {
            ServeOrders();
            Program.Execute("wait 1");
        }
        return Player.Do("wait 5", "show");
    }

    /// <summary>
    /// Once the shop is known, every few won days ask for a rating, and the other won days offer to
    /// double the day's coins for a rewarded video.
    /// </summary>
    [Fact]
    public void LaterWonDaysAskForARatingOrOfferToDoubleTheCoins()
    {
        Player.ToDay(1);
        PrefManager.Instance.shopTutoPassed.val = true;
        // One below ask4RateRange, so the next won day reaches the count that asks for a rating.
        PrefManager.goodJobNum = GameManager.Instance.ask4RateRange - 1;
        const string results = "UICanvas/GoodJobUI/UICanvas/";
        Assert.Contains("popup " + results + "Ask4Rate", WinTheDay());
        // Tapping No closes the rating popup.
        Assert.DoesNotContain("popup " + results + "Ask4Rate", Player.Do("tap " + results + "Ask4Rate/Popup/Button No", "wait 2", "show"));

        Player.Do("tap " + results + "Continue/Button Continue", "wait 4", "tap UICanvas/NewItemUI/Button Continue", "wait 5");
        Assert.Equal(2, GameManager.currentDay);
        // The second win, no longer at the rating count, offers the coin-doubling video instead.
        Assert.Contains("popup " + results + "AdsPopup", WinTheDay());
        // Read before the video, so the doubling can be checked. For example, banked 55 and gain
        // 55 should become 110.
        int gain = GameManager.gameGain, goal = GameManager.goal, banked = PrefManager.Instance.totalMoney;
        Player.Do("tap " + results + "AdsPopup/Popup/Button YesAds", "wait 3");
        Assert.Equal(banked + gain, PrefManager.Instance.totalMoney);
        // The counters count up to the doubled day, the difference to the goal with them.
        Assert.InRange(int.Parse(GoodJobUI.Instance.scoreCounter.text), gain * 2 - goal - 10, gain * 2 - goal);
    }

    /// <summary>A day chosen in the level selector shows the item it unlocks before it starts.</summary>
    [Fact]
    public void DayChosenInTheSelectorShowsTheItemItUnlocksFirst()
    {
        // The unlocked item is only shown: its level is still 0.
        Assert.Contains("UICanvas/NewItemUI/Name: Cream 1", Player.ToDay(2));
        Assert.Equal(0, PrefManager.Instance.getItemLevel((int)Item.Type.Cream01));
        Assert.Contains("UICanvas/GameUI/Goal/Label: 0/50", Player.Do("tap UICanvas/NewItemUI/Button Continue", "wait 5", "show"));
        Assert.True(GameUI.Instance.isRunning());
    }

    /// <summary>
    /// A day lost shows BadJobUI: its shop returns to it, Retry plays the day again, a rewarded
    /// video gives the day more time, Home goes back to the menus.
    /// </summary>
    [Fact]
    public void LostDayOffersShopRetryExtraTimeForAVideoAndHome()
    {
        Player.ToDay(1);
        PrefManager.Instance.shopTutoPassed.val = true;
        // With no orders served for 70 seconds the day is lost, and nothing is banked.
        Assert.Contains("stage UICanvas/BadJobUI", Player.Do("wait 70", "show"));
        Assert.Equal(0, PrefManager.Instance.totalMoney);
        const string screen = "UICanvas/BadJobUI/UICanvas/";
        Assert.Contains("stage UICanvas/Shop", Player.Do("tap " + screen + "Button Shop", "wait 4", "show"));
        // Escape leaves the shop and returns to the loss screen.
        Assert.Contains("stage UICanvas/BadJobUI", Player.Do("key escape", "wait 4", "show"));

        // After Retry and 10 seconds, the timer reads 0:5x, so the day has restarted.
        Assert.Contains("UICanvas/GameUI/Timer/Label: 0:5", Player.Do("tap " + screen + "Button Retry", "wait 10", "show"));
        Assert.Contains("stage UICanvas/BadJobUI", Player.Do("wait 60", "show"));

        // The game keeps its RetryAds button hidden and disabled; the popup it would open is opened here.
        BadJobUI.Instance.popup.show();
        Player.Do("wait 1", "tap " + screen + "AdsPopup/Popup/Button Yes", "wait 4");
        // JavaStandIns.Calls records the platform calls the game made; the video request must be
        // among them.
        Assert.Contains(JavaStandIns.Calls, c => c.Contains("ShowChannelAds"));
        Assert.True(GameUI.Instance.isRunning());
        // The extra time leaves the resumed day with a timer in 0:1x, which runs out within the
        // next 25 seconds.
        Assert.Contains("UICanvas/GameUI/Timer/Label: 0:1", Player.Do("show"));
        Assert.Contains("stage UICanvas/BadJobUI", Player.Do("wait 25", "show"));

        Assert.Contains("stage UICanvas/Home", Player.Do("tap " + screen + "Button Home", "wait 4", "show"));
        // Home also switches the active scene to Menus.
        Assert.Equal("Menus", StandIn.activeScene);
    }

    static List<Item.Type> Types(string names)
    {
        // An empty string gives an empty list, because Split on "" yields one empty name, which
        // Enum.Parse would reject. Names are comma-separated with no spaces.
        return names.Length == 0 ? new List<Item.Type>() : new List<string>(names.Split(',')).ConvertAll(n => (Item.Type)Enum.Parse(typeof(Item.Type), n));
    }

    /// <summary>The cupcake made of these items dropped on the order of slot 1.</summary>
    static void Serve(string items)
    {
        foreach (Item.Type type in Types(items)) Assert.Equal("ok", Drag("Counter/" + type, "Crafting"));
        Assert.Equal("ok", Drag("Crafting/Cupcake", "Slot1/Order"));
    }

    [Theory]
    [InlineData("", null, "Topping01", 8)]
    [InlineData("Frosting01", "Base01,Cake01", "Base01,Frosting01", 6)]
    [InlineData("Base01,Cake01,Topping01", "Base01,Cake01,Frosting01,Topping01", "Base01,Cake01,Topping01", 13)]
    public void CupcakeServesAnOrderOnlyWhenItFitsTheOrdersKind(string asked, string wrong, string right, int price)
    {
        // An empty asked list sets a free order. A null wrong skips the failed attempt. price is
        // the coins the right cupcake earns.
        StartDay(1);
        Order order = OrderManager.Instance.orders[1];
        order.setOrder(Types(asked));
        // The order is set on slot 1 and its customer walks in; the 2-second wait lets that finish
        // before serving.
        BuddyManager.Instance.buddies[1].goIn();
        Program.Execute("wait 2");

        if (wrong != null)
        {
            Serve(wrong);
            // A cupcake that does not fit leaves the order active and stays on the crafting cake
            // with its items, so it must be thrown in the trash before the next try.
            Assert.True(order.activated);
            Assert.Equal(Types(wrong), CraftingCake.Instance.cupcake.types);
            Assert.Equal("ok", Drag("Crafting/Cupcake", "Trash"));
        }
        Serve(right);

        // A fitting cupcake closes the order, shows the validate mark, pays exactly price, and
        // empties the crafting cake.
        Assert.False(order.activated);
        Assert.True(order.result.validate.activeSelf);
        Assert.Equal(price, GameManager.gameMoney);
        Assert.Empty(CraftingCake.Instance.cupcake.types);
    }

    [Fact]
    public void OrderOutOfTimeSendsItsCustomerAwayUnserved()
    {
        StartDay(1);
        Order order = OrderManager.Instance.orders[0];
        // Waits up to 5 seconds for order 0 to activate, then up to 40 seconds for its timer to
        // stop.
        for (int s = 0; s < 10 && !order.activated; s++) Program.Execute("wait 0.5");
        for (int s = 0; s < 80 && order.timer.isRunning(); s++) Program.Execute("wait 0.5");
        Assert.Equal("ok", Drag("Counter/Base01", "Crafting"));
        Assert.Equal("ok", Drag("Crafting/Cupcake", "Slot0/Order"));

        Assert.True(order.result.unvalidate.activeSelf);
        // A failed order clears noCustomerOut and earns no coins; 3 seconds later the customer is
        // gone.
        Assert.False(GameUI.Instance.noCustomerOut);
        Assert.Equal(0, GameManager.gameMoney);
        Program.Execute("wait 3");
        Assert.False(BuddyManager.Instance.buddies[0].visible);
    }

    [Fact]
    public void TrainingPointsTheWayThenEndsWonWhenItsOrderIsServed()
    {
        // Day 0 is the training day.
        StartDay(0);
        Program.Execute("wait 2");
        TutoArrow arrow = TutoManager.Instance.arrow;
        // The tutorial arrow starts on the Base01 item of the counter.
        Assert.Equal(ItemsManager.Instance.baseItems[(int)Item.Type.Base01].transform.position, arrow.position);

        Assert.Equal("ok", Drag("Counter/Base01", "Crafting"));
        Assert.Equal("ok", Drag("Crafting/Cupcake", "Slot0/Order"));
        Program.Execute("wait 0.1");
        // After the first cupcake is dropped on the order, the arrow moves to the trash. The full
        // four-item cupcake then wins.
        Assert.Equal(DragSystemUI.Instance.trash.transform.position, arrow.position);
        Assert.Equal("ok", Drag("Crafting/Cupcake", "Trash"));
        foreach (string item in new[] { "Base01", "Cake01", "Frosting01", "Topping01" }) Assert.Equal("ok", Drag("Counter/" + item, "Crafting"));
        Assert.Equal("ok", Drag("Crafting/Cupcake", "Slot0/Order"));
        Program.Execute("wait 6");

        Assert.Empty(StandIn.errors);
        Assert.True(GoodJobUI.Instance.visible);
        // The training day banks nothing and leaves maxPlayedDay at 1.
        Assert.Equal(0, PrefManager.Instance.totalMoney);
        Assert.Equal(1, PrefManager.Instance.maxPlayedDay);
        // Its results have no Continue button; only Home leads on.
        Assert.DoesNotContain("Button Continue", Player.Do("wait 4", "show"));
        Assert.Contains("stage UICanvas/Home", Player.Do("tap UICanvas/GoodJobUI/UICanvas/Home/Button Home", "wait 4", "show"));
    }
}
