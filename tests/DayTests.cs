using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

/// <summary>A day of play in the Game scene the start builds, driven by drags and waits.</summary>
public class DayTests
{
    const string Game = "UICanvas/GameUI/";

    static void StartDay(int day)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateTempSubdirectory().FullName);
        Program.Start();
        Program.Execute("wait 4");
        Program.Execute("tap IntroCanvas/Continue");
        Program.Execute("wait 1");
        GameManager.currentDay = day;
        StandIn.LoadScene("Game");
        Program.Execute("wait 3");
    }

    static string Drag(string from, string to)
    {
        return Program.Execute("drag " + Game + from + " " + Game + to);
    }

    /// <summary>Each order taking a cupcake gets one that fits: its items onto the crafting cake, the cake onto the order.</summary>
    static void ServeOrders()
    {
        for (int i = 0; i < 3; i++)
        {
            Order order = OrderManager.Instance.orders[i];
            if (!order.visible || !order.activated) continue;
            List<Item.Type> types = order.type == Order.ORDER_FREE ? new List<Item.Type> { Item.Type.Base01 } : order.types;
            foreach (Item.Type type in types) Assert.Equal("ok", Drag("Counter/" + type, "Crafting"));
            Assert.Equal("ok", Drag("Crafting/Cupcake", "Slot" + i + "/Order"));
        }
    }

    [Fact]
    public void DayServedToItsGoalIsWon()
    {
        StartDay(1);
        for (int s = 0; s < 80 && !GoodJobUI.Instance.visible; s++)
        {
            ServeOrders();
            Program.Execute("wait 1");
        }
        Program.Execute("wait 2");

        Assert.Empty(StandIn.errors);
        Assert.True(GoodJobUI.Instance.visible);
        Assert.True(GameManager.gameGain >= GameManager.goal);
        Assert.Equal(GameManager.gameGain, PrefManager.Instance.totalMoney);
        Assert.Equal(2, PrefManager.Instance.maxPlayedDay);
        Assert.Equal(GameManager.gameGain.ToString(), GoodJobUI.Instance.moneyCounter.text);
    }

    [Fact]
    public void DayWithNoOrderServedIsLost()
    {
        StartDay(1);
        Program.Execute("wait 70");

        Assert.Empty(StandIn.errors);
        Assert.True(BadJobUI.Instance.visible);
        Assert.False(GameUI.Instance.noCustomerOut);
        Assert.Equal(0, PrefManager.Instance.totalMoney);
    }
}
