using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PlayTests : GameTest
{
    readonly ITestOutputHelper o;
    public PlayTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        Boot();
        Wait(1f);
        Tap("UGUI_Help(Clone)/board/back");
        Wait(3f);
        o.WriteLine(Screen());
        o.WriteLine("rec " + Microphone.IsRecording(null) + " " + Game.IsRequestMicphone);
        Tap("btnBoard/endless");
        Wait(3f);
        Tap("grid/0");
        Wait(0.6f);
        o.WriteLine(Screen());
        Wait(2f);
        o.WriteLine(Screen());
        Single<StageManager>.m_Instance.totalDis = 5;
        Mic(0.05f);
        Wait(1f);
        o.WriteLine(Screen());
        Wait(1f);
        o.WriteLine(Screen());
        Mic(0.2f);
        Wait(0.1f);
        o.WriteLine(Screen());
        Wait(1f);
        o.WriteLine(Screen());
    }
}
