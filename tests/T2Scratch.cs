using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class T2Scratch : GameTest
{
    readonly ITestOutputHelper o;
    public T2Scratch(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        Boot();
        Tap("board/back");
        Wait(2);
        var pd = Game.mPlayerData;
        for (int i = 1; i <= 5; i++) pd.CompleteStage(i);
        pd.SaveData();
        Restart();
        o.WriteLine(Screen());
        Tap("missionBtn");
        Wait(2);
        o.WriteLine(Screen());
        Tap("grid/item2/board/ok");
        Wait(1.2f);
        o.WriteLine(Screen());
        var cherries = GameObject.Find("Scene");
        o.WriteLine(Game.mGameMain.HeroObj.transform.position.ToString());
        Wait(5);
        o.WriteLine(Screen());
        Wait(5);
        o.WriteLine(Screen());
    }
}
