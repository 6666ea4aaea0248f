// Jobs around the runs: hero shop, missions, bonus wheel and double reward, store links, no-ads, saved progress, texts, tips.
using System.Collections.Generic;
using System.Linq;
using TallaFen.Tools.Shop;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test here runs on a freshly booted game with an empty data folder, and acts only through
/// taps, key presses, the fed microphone and the native-call hook. It then checks player data,
/// mission packets and the texts on screen.
/// </summary>
public class MetaTests : GameTest
{
    /// <summary>
    /// Filled only while a RecordCalls hook is active. Each entry is the method name followed by
    /// its comma-joined arguments in parentheses. Tests match on the name plus "(", so a method
    /// whose name merely starts with another's does not count.
    /// </summary>
    readonly List<string> m_Calls = new List<string>();

    // Records the calls to the native layer; `paid` makes the store answer a purchase of that product as paid.
    void RecordCalls(string paid = null)
    {
        // Assigning the hook replaces any earlier one, so a test that records calls loses a hook
        // it set before.
        AndroidJavaClass.Override = (method, args) =>
        {
            m_Calls.Add(method + "(" + string.Join(",", args) + ")");
            // Because && binds tighter than ||, restorePurchase answers as paid for whatever
            // product it is called with, while purchase answers as paid only when its first
            // argument is the paid product.
            if (paid != null && (method == "restorePurchase" || method == "purchase" && (string)args[0] == paid))
            {
                // The paid answer reaches SDKCallBack before the native call returns, and the
                // call's result is 0. Every other call returns null.
                Answer(paid, 1);
                return 0;
            }
            return null;
        };
    }

    // The store's answer to a purchase, as the native layer sends it to SDKCallBack.
    static void Answer(string product, int state)
    {
        // The fields are the product and the state, followed by fixed currency, price, order and
        // signature strings, joined with the same ":::::" separator for every answer.
        GameObject.Find("SDKCallBack").SendMessage("purchaseCallBack", string.Join(":::::", product, state, "USD", "$0.99", "order", "sig"));
    }

    // Levels 1-5 done (endless and missions unlocked), started again on that save.
    void BootUnlocked()
    {
        // Home closes the help first, so the restarted game does not open it again.
        Home();
        for (int i = 1; i <= 5; i++)
        {
            Game.mPlayerData.CompleteStage(i);
        }
        // The save is written before Restart so that the new boot reads the five completed stages
        // from the same data folder.
        Game.mPlayerData.SaveData();
        Restart();
    }

    // An endless run started from a mission's GO button: eats the given number of cherries, then jumps into a gap.
    void EndlessRun(int item, int cherries)
    {
        Tap("missionBtn");
        Wait(1.5f);
        // The item number picks a row of the mission list; its GO button starts the endless run.
        Tap("grid/item" + item + "/board/ok");
        Wait(1.5f);
        GameObject hero = Game.mGameMain.HeroObj;
        // The list is built before any message is sent, so eating a cherry cannot change which
        // cherries were picked. If fewer active cherries exist than asked, all of them are eaten.
        foreach (Cherry cherry in EngineLoop.AllObjects.Select(go => go.GetComponent<Cherry>()).Where(c => c != null && c.gameObject.activeInHierarchy).Take(cherries).ToList())
        {
            cherry.SendMessage("OnCollisionEnter2D", new Collision2D(hero));
        }
        // A loud voice for 4 s drives the hero into a gap, and silence afterwards stops further
        // input before the result panel is checked.
        Mic(0.2f);
        Wait(4f);
        Mic(0);
        Assert.True(IsOpen("UGUI_NewClear"), Screen());
    }

    [Fact]
    public void ShopBuysHeroWithCherriesAndRefusesWithout()
    {
        Home();
        Game.mPlayerData.AddCherryNum(60);
        Tap("shop");
        Wait(1.5f);
        // Tile index is hero id minus one. Hero 5 on tile 4 costs more than the 60 cherries held,
        // so it stays locked; hero 4 on tile 3 costs 50 and leaves 60 - 50 = 10.
        Tap("grid/4");
        Assert.False(Game.mPlayerData.GetHeroProp(5).CheckIsGet());
        Tap("grid/3");
        Assert.True(Game.mPlayerData.GetHeroProp(4).CheckIsGet());
        Assert.Equal(10, Game.mPlayerData.GetCherryNum());
        Assert.Equal("10", TextAt("Content/cherryNum"));
        // The third child of a tile is shown only while its hero is not owned.
        Assert.False(Host.FindActive("grid/3").transform.GetChild(2).gameObject.activeSelf);
        Assert.True(Host.FindActive("grid/4").transform.GetChild(2).gameObject.activeSelf);
    }

    // The main screen's shop red point tells whether the cheapest hero still locked (4: 50, 5: 100, ...) is affordable.
    [Theory]
    [InlineData(150, true)]
    [InlineData(140, false)]
    public void ShopRedPointFollowsTheNextAffordableHero(int cherries, bool redPoint)
    {
        Home();
        // After buying hero 4 for 50, 150 leaves exactly 100 for hero 5 and the red point shows;
        // 140 leaves 90 and it does not.
        Game.mPlayerData.AddCherryNum(cherries);
        Tap("shop");
        Wait(1.5f);
        Tap("grid/3");
        Assert.Equal(redPoint, Host.FindActive("UGUI_NewMain(Clone)/shop/redPoint") != null);
    }

    [Theory]
    [InlineData(1, 2, "faceBook")]
    [InlineData(2, 3, "twitter")]
    public void SocialTileUnlocksHeroAfterTheVisit(int tile, int heroId, string call)
    {
        Home();
        Tap("shop");
        Wait(1.5f);
        // Recording starts after the shop is open, so the assertion below looks only at calls made
        // by the tile tap.
        RecordCalls();
        Tap("grid/" + tile);
        Assert.Contains(m_Calls, c => c.StartsWith(call + "("));
        // The visit unlocks nothing at once; the hero is owned only after a further 2.1 s.
        Assert.False(Game.mPlayerData.GetHeroProp(heroId).CheckIsGet());
        Wait(2.1f);
        Assert.True(Game.mPlayerData.GetHeroProp(heroId).CheckIsGet());
    }

    [Fact]
    public void OwnedHeroTileSelectsHeroAndClosesShop()
    {
        Home();
        Game.mPlayerData.UnLockHero(4);
        Tap("shop");
        Wait(1.5f);
        Tap("grid/3");
        Wait(1.5f);
        Assert.Equal(4, Game.mPlayerData.mCurUseHeroID);
        // Selecting the owned hero also swaps the hero's skeleton to the asset named after hero 4.
        Assert.Contains("Character4", Game.mGameMain.mHeroSk.skeletonDataAsset.name);
        Assert.False(IsOpen("UGUI_Shop"), Screen());
        Tap("shop");
        Wait(1.5f);
        Assert.True(IsOpen("UGUI_Shop"), Screen());
    }

    [Fact]
    public void ShopVideoAddsTwentyCherries()
    {
        Home();
        Tap("shop");
        Wait(1.5f);
        // With the shop open, key U must leave the count at 0; only the video tile pays the 20.
        Press(KeyCode.U);
        Assert.Equal(0, Game.mPlayerData.GetCherryNum());
        Tap("Content/awardVideo");
        Wait(1.5f);
        Assert.Equal(20, Game.mPlayerData.GetCherryNum());
        Assert.Equal("20", TextAt("Content/cherryNum"));
    }

    [Fact]
    public void EndlessRunFinishesMissionThatCanBeClaimed()
    {
        BootUnlocked();
        // Mission row 2 is run with 3 cherries eaten.
        EndlessRun(2, 3);
        Wait(6f);
        Tap("replay");
        Wait(2f);
        Tap("missionBtn");
        Wait(1.5f);
        Assert.Equal("CLAIM", TextAt("grid/item2/board/ok/des"));
        Tap("grid/item2/board/ok");
        Wait(1.5f);
        Tap("boardUp/close");
        Wait(3f);
        // 3 eaten in the run plus the mission's 10 make 13.
        Assert.Equal(3 + 10, Game.mPlayerData.GetCherryNum());
        // The claimed packet at index 1 now holds mission 4, whose progress restarts at 0/10 with
        // a GO button again.
        Assert.Equal(4, MissionManager.m_Instance.GetMissionPacket(1).mMissionId);
        Assert.Equal(MissionManager.m_Instance.GetMissionDes(4), TextAt("grid/item2/des"));
        Assert.Equal("0/10", TextAt("grid/item2/proDown/des"));
        Assert.Equal("GO", TextAt("grid/item2/board/ok/des"));
    }

    [Fact]
    public void DoubleRewardVideoDoublesMissionAward()
    {
        BootUnlocked();
        // Packet 0 is made claimable directly, without playing a run.
        MissionManager.m_Instance.GetMissionPacket(0).mIsCouldClaimed = true;
        Tap("missionBtn");
        Wait(1.5f);
        Tap("grid/item1/board/ok");
        Wait(1.5f);
        // The double panel shows the award of 10 before the video and 20 after it, and the claim
        // pays the doubled amount from a count of 0.
        Assert.Equal("10", TextAt("cherryIcon/des"));
        Tap("sub_board/double");
        Wait(1.5f);
        Assert.Equal("20", TextAt("cherryIcon/des"));
        Tap("sub_board/claim");
        Wait(3f);
        Assert.Equal(20, Game.mPlayerData.GetCherryNum());
    }

    [Fact]
    public void MissionClaimWithoutVideoPaysTheAwardAtOnce()
    {
        BootUnlocked();
        MissionManager.m_Instance.GetMissionPacket(2).mIsCouldClaimed = true;
        // Reporting no video fetched makes the claim skip the double panel.
        AndroidJavaClass.Override = (method, args) => method == "ifSucFetchIncentivizedVideo" ? (object)0 : null;
        Tap("missionBtn");
        Wait(1.5f);
        // Key E, pressed with the mission list open, must not pay anything by itself.
        Press(KeyCode.E);
        Assert.Equal(0, Game.mPlayerData.GetCherryNum());
        Tap("grid/item3/board/ok");
        Wait(2f);
        Assert.False(IsOpen("UGUI_Double"));
        Assert.Equal(10, Game.mPlayerData.GetCherryNum());
        Assert.Equal("10", TextAt("boardUp/cherryIcon/cherryNum"));
        Assert.False(MissionManager.m_Instance.GetMissionPacket(2).mIsCouldClaimed);
    }

    [Fact]
    public void BonusWheelAfterHundredEndlessPointsPaysSpinTimesVideoMultiplier()
    {
        BootUnlocked();
        // An endless score of 100 before the run is what brings the bonus wheel after the result.
        Game.mPlayerData.mEndlessScore = 100;
        EndlessRun(1, 0);
        Wait(2f);
        Assert.True(IsOpen("UGUI_Bonus"), Screen());
        Tap("board/beginIn");
        Wait(5f);
        Tap("SecondPage/bonus");
        Wait(6f);
        Tap("SecondPage/claim");
        Wait(3f);
        // The first spins land on 50 cherries and on x5.
        Assert.Equal(250, Game.mPlayerData.GetCherryNum());
        // The claim also resets the stored endless score to 0.
        Assert.Equal(0, Game.mPlayerData.mEndlessScore);
    }

    [Theory]
    [InlineData("rate", "showRateApp")]
    [InlineData("share", "shareApp")]
    [InlineData("leaderboard", "showLeaderboard")]
    [InlineData("dianzan", "faceBook")]
    public void MainScreenLinksCallTheNativeLayer(string button, string call)
    {
        Home();
        // A best endless score of 42 gives the share call a known number to look for.
        Game.mPlayerData.UpdateBestModeScore(StageManager.ModeType.EndlesMode, 42);
        RecordCalls();
        Tap("UGUI_NewMain(Clone)/" + button);
        string made = m_Calls.FirstOrDefault(c => c.StartsWith(call + "("));
        Assert.NotNull(made);
        if (call == "shareApp")
        {
            Assert.Contains("42", made);
            // The share call passes the poster path, and the poster file must exist on disk.
            Assert.Contains(ScreenShotManager.m_Instance.GetPosterPath(), made);
            Assert.True(System.IO.File.Exists(ScreenShotManager.m_Instance.GetPosterPath()));
        }
    }

    // Restore has no button on Android (the mode menu shows it on iPhone only); the shop's own Restore is called.
    [Theory]
    [InlineData("UGUI_NewMain(Clone)/noads", false)]
    [InlineData("top/noads", true)]
    [InlineData("restore", false)]
    [InlineData("restore", true)]
    public void NoAdsPurchaseAndRestoreRemoveAdsOnlyWhenPaid(string action, bool paid)
    {
        Home();
        if (!action.StartsWith("UGUI_NewMain"))
        {
            // The mode menu is opened directly to check that it has no restore button, and its own
            // top/noads button is tapped in one case.
            UGUIManager.m_Instance.OpenUI<UGUI_Main>("UGUI_Main");
            Wait(1.5f);
            Assert.Null(Host.FindActive("bottomRight/restore"));
        }
        RecordCalls(paid ? Shop.Inst.NoadsID : null);
        if (action == "restore")
        {
            Shop.Inst.Restore();
        }
        else
        {
            Tap(action);
        }
        // One short wait lets the paid answer be processed before the checks.
        Wait(0.1f);
        Assert.Equal(paid, Shop.Inst.IsNoAds);
        // A paid no-ads state removes the banner and hides the main screen's noads button. An
        // unpaid one leaves both, and the processing flag ends up false either way.
        Assert.Equal(paid, m_Calls.Contains("DestroyBanner()"));
        Assert.Equal(!paid, Host.FindActive("UGUI_NewMain(Clone)/noads") != null);
        Assert.False(Shop.Inst.mPurchaseProcessing);
    }

    [Fact]
    public void PlayerDataMissionsAndShopConfigSurviveRestart()
    {
        Home();
        Game.mPlayerData.AddCherryNum(70);
        Tap("shop");
        Wait(1.5f);
        // Hero 4 costs 50 of the 70, leaving the 20 checked after the restart.
        Tap("grid/3");
        Tap("Content/close");
        Wait(1.5f);
        MissionManager.m_Instance.GetMissionPacket(2).mIsCouldClaimed = true;
        // Finishing mission 0 puts mission 4 into packet 0, and that must also survive the
        // restart.
        MissionManager.m_Instance.FinishMission(0);
        RecordCalls(Shop.Inst.NoadsID);
        Shop.Inst.NoAds();
        Restart();
        Assert.Equal(20, Game.mPlayerData.GetCherryNum());
        Assert.True(Game.mPlayerData.GetHeroProp(4).CheckIsGet());
        Assert.True(MissionManager.m_Instance.GetMissionPacket(2).mIsCouldClaimed);
        Assert.Equal(4, MissionManager.m_Instance.GetMissionPacket(0).mMissionId);
        Assert.True(Shop.Inst.IsNoAds);
        Assert.Null(Host.FindActive("UGUI_NewMain(Clone)/noads"));
        // A second start does not open the help again.
        Assert.False(IsOpen("UGUI_Help"));
    }

    // Android ends an app in the background without a quit: the focus loss has saved the missions, and
    // a start that is killed in its turn keeps them.
    [Fact]
    public void MissionsSurviveAStartKilledAfterAFocusLoss()
    {
        Home();
        MissionManager.m_Instance.GetMissionPacket(2).mIsCouldClaimed = true;
        // Restart(false) skips the quit, so only the focus-loss save can carry the mission state.
        Host.Execute("focus off", System.IO.TextWriter.Null);
        Restart(false);
        Assert.True(MissionManager.m_Instance.GetMissionPacket(2).mIsCouldClaimed);
        Restart(false);
        Assert.True(MissionManager.m_Instance.GetMissionPacket(2).mIsCouldClaimed);
    }

    [Theory]
    [InlineData(LocalizationManager.Language.eCN, "得分达人", "单局得分至少5分")]
    [InlineData(LocalizationManager.Language.eEN, "Scorer", "Score at least 5 in one run")]
    public void MissionTextsFollowTheLanguage(LocalizationManager.Language language, string title, string des)
    {
        BootUnlocked();
        // The language is switched after boot, before the mission list is built.
        LocalizationManager.m_Instance.SetLanguage(language);
        Tap("missionBtn");
        Wait(1.5f);
        Assert.Equal(title, TextAt("grid/item1/name"));
        Assert.Equal(des, TextAt("grid/item1/des"));
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 2)]
    public void TipShowsItsTextRisesAndVanishes(bool removeOthers, int shown)
    {
        Home();
        TipsManager.m_Instance.Add("first");
        // The second tip lasts 1.2 s. With removeOthers set, the first tip is dropped and one
        // child remains; otherwise both remain.
        TipsManager.m_Instance.Add("second", 1.2f, removeOthers);
        Wait(0.05f);
        Transform root = GameObject.Find("Canvas/TipsRoot").transform;
        Assert.Equal(shown, root.childCount);
        // The newest tip is the last child of the tips root.
        Transform tip = root.GetChild(root.childCount - 1);
        Assert.Equal("second", tip.Find("des").GetComponent<Text>().text);
        float y = tip.localPosition.y;
        Wait(0.5f);
        Assert.True(tip.localPosition.y > y);
        Wait(1f);
        // After 1.55 s in all, no tip is left, including the 1.2 s one.
        Assert.Equal(0, root.childCount);
    }
}
