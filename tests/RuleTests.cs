// Rules the jobs rest on: missions, player data, the store's answers, ad counters, voice thresholds, panels, endless platforms.
using System;
using System.Collections.Generic;
using System.Linq;
using TallaFen.Tools.Shop;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    static MissionManager Missions()
    {
        // Both managers are initialised on every call, so a second call starts from fresh
        // progress, as MissionsSerializeAndDeserializeTheirProgress checks with a count of 0.
        Single<LocalizationManager>.m_Instance.Init();
        Single<MissionManager>.m_Instance.Init();
        return Single<MissionManager>.m_Instance;
    }

    static PlayerData NewPlayerData()
    {
        // Global static data is set up before a PlayerData is built, and the new object reads what
        // an earlier SaveData stored, which PlayerDataSavedIsLoadedByTheNextStart relies on.
        Game.InitGlobalStaticData();
        return new PlayerData();
    }

    static UGUIManager Panels
    {
        get { return Single<UGUIManager>.m_Instance; }
    }

    // Records the bridge's calls; answers the named methods with the given values, the rest as the stand-in does.
    static List<string> Bridge(params object[] answers)
    {
        // answers alternate method name and value, e.g. Bridge("ifSucFetchBigAd", 1) answers that
        // method with 1; the first matching name wins, other methods get null, and each call's
        // name is added to the returned list in order.
        List<string> calls = new List<string>();
        AndroidJavaClass.Override = (method, args) =>
        {
            calls.Add(method);
            for (int i = 0; i < answers.Length; i += 2)
            {
                if ((string)answers[i] == method)
                {
                    return answers[i + 1];
                }
            }
            return null;
        };
        return calls;
    }

    // ---- Mission.Submit: one row per mission type, plus the other branch where a type has one of its own.
    // Row: type, goal min/max, times, count before; the run's score, cherries, flight seconds, best streak, jump unit x jumps;
    // the progress shown once finished (null: not finished), the count after.
    [Theory]
    [InlineData(MissionType.eEL_AtLeast_Score, 5, 0, 1, 0, 5, 0, 0f, 0, 0, 0, "1/1", 0)]
    [InlineData(MissionType.eEL_AtLeast_Score, 5, 0, 1, 0, 4, 0, 0f, 0, 0, 0, null, 0)]
    [InlineData(MissionType.eEL_AtLeast_Cherry, 3, 0, 1, 0, 0, 3, 0f, 0, 0, 0, "1/1", 0)]
    [InlineData(MissionType.eEL_Between_Score, 5, 10, 1, 0, 10, 0, 0f, 0, 0, 0, "1/1", 0)]
    [InlineData(MissionType.eEL_Between_Score, 5, 10, 1, 0, 11, 0, 0f, 0, 0, 0, null, 0)]
    [InlineData(MissionType.eELT_AtLeast_JumpOver, 2, 0, 1, 0, 0, 0, 0f, 0, 1, 2, "1/1", 0)]
    [InlineData(MissionType.eELT_Cherry, 10, 0, 1, 7, 0, 3, 0f, 0, 0, 0, "10/10", 10)]
    [InlineData(MissionType.eELT_Cherry, 10, 0, 1, 7, 0, 2, 0f, 0, 0, 0, null, 9)]
    [InlineData(MissionType.eELT_Fly_Time, 10, 0, 1, 0, 0, 0, 10f, 0, 0, 0, "1/1", 0)]
    [InlineData(MissionType.eELT_Fly_JumpOver, 5, 0, 1, 3, 0, 0, 0f, 0, 2, 2, "5/5", 5)]
    [InlineData(MissionType.eELC_Cherry, 3, 0, 2, 1, 0, 3, 0f, 0, 0, 0, "2/2", 2)]
    [InlineData(MissionType.eELC_Cherry, 3, 0, 2, 1, 0, 2, 0f, 0, 0, 0, null, 0)]
    [InlineData(MissionType.eEL_JumpOver_X, 2, 0, 1, 0, 0, 0, 0f, 0, 2, 1, "1/1", 0)]
    [InlineData(MissionType.eEL_JumpOver_X, 2, 0, 1, 0, 0, 0, 0f, 0, 1, 5, null, 0)]
    [InlineData(MissionType.eEL_JumpOver_Time, 5, 0, 1, 0, 0, 0, 5f, 0, 0, 0, "1/1", 0)]
    [InlineData(MissionType.eEL_PassStep_OBO, 5, 0, 1, 0, 0, 0, 0f, 5, 0, 0, "1/1", 0)]
    [InlineData(MissionType.eEL_JumpOver_Count, 3, 0, 1, 0, 0, 0, 0f, 0, 1, 3, "1/1", 0)]
    [InlineData(MissionType.eELC_Between_Score, 5, 15, 2, 1, 5, 0, 0f, 0, 0, 0, "2/2", 2)]
    [InlineData(MissionType.eELC_Between_Score, 5, 15, 2, 1, 16, 0, 0f, 0, 0, 0, null, 0)]
    public void MissionSubmitFinishesAtItsGoal(MissionType type, int min, int max, int times, int start,
        int score, int cherry, float fly, int oneByOne, int jumpUnit, int jumps, string progress, int countAfter)
    {
        // The award is fixed at 25 and must come back unchanged in every result, finished or not.
        Mission mission = new Mission { mMissionType = type, mGoalMin = min, mGoalMax = max, mTimes = times, mCurIntCount = start, mAward = 25 };
        MissionSubmit submit = new MissionSubmit { mGetSocre = score, mGetCherry = cherry, mJumpTimeTotal = fly, mJumpOneByOne = oneByOne };
        // Each call adds one jump of jumpUnit, so in the eEL_JumpOver_X rows a single jump of 2
        // meets a goal of 2 while five jumps of 1 do not.
        for (int i = 0; i < jumps; i++)
        {
            submit.AddJumpOver(jumpUnit);
        }

        // Counting rows carry the count across runs: eELT_Cherry at 7 plus 3 cherries reaches
        // 10/10, plus 2 stays at 9 unfinished; eELC_Cherry at 1 with 3 cherries reaches 2/2, but a
        // run short of the goal sets its count back to 0. Range rows finish only within min..max:
        // score 10 finishes 5..10, 11 does not.
        MissionResult result = mission.Submit(submit);

        Assert.Equal(progress != null, result.isFinish);
        Assert.Equal(progress, result.progressDes);
        Assert.Equal(countAfter, mission.mCurIntCount);
        Assert.Equal(25, result.award);
    }

    // Landing on endless platforms by index: steps of one count as a streak, longer steps as jumps over the platforms between.
    [Theory]
    [InlineData("1,2,3", 3, "")]
    [InlineData("1,2,4,5,6", 2, "1:1")]
    [InlineData("3,3,1,6", 0, "2:2")]
    public void LandingsCountStreaksAndJumpsOver(string landings, int bestStreak, string jumpsOver)
    {
        MissionManager missions = Missions();
        missions.ResetSubmit();
        foreach (string index in landings.Split(','))
        {
            missions.OnColliderGround(int.Parse(index));
        }
        Assert.Equal(bestStreak, missions.mMissionSubmit.mJumpOneByOne);
        // Jump-overs are listed as key:value pairs joined by commas, empty when none was counted;
        // in the second row the only longer step, 2 to 4, produces the single entry 1:1.
        Assert.Equal(jumpsOver, string.Join(",", missions.mMissionSubmit.mJumpOverMap.Select(p => p.Key + ":" + p.Value)));
    }

    [Fact]
    public void SubmitSkipsClaimableMissionsAndMarksFinishedOnes()
    {
        MissionManager missions = Missions();
        missions.GetMissionPacket(0).mIsCouldClaimed = true;
        missions.mMissionSubmit.mGetSocre = 5;
        missions.mMissionSubmit.mGetCherry = 3;

        List<MissionResult> results = missions.Submit();

        // mission 1 (score 5) is already waiting for its claim, mission 2 (3 cherries) finishes, mission 3 (jumps) does not
        Assert.Single(results);
        Assert.False(string.IsNullOrEmpty(results[0].missionDes));
        Assert.True(missions.GetMissionPacket(1).mIsCouldClaimed);
        Assert.False(missions.GetMissionPacket(2).mIsCouldClaimed);
    }

    // FinishMission gives the slot the next mission whose id and type no other slot shows; past the last it starts again at 30.
    [Theory]
    [InlineData("3c1bTrueb0|0fi2bFalseb0|0fi3bFalseb0|0fi", 0, 4)]     // the next one
    [InlineData("7c1bTrueb0|0fi2bFalseb0|0fi3bFalseb0|0fi", 0, 8)]     // 8 has the type of the mission it replaces
    [InlineData("7c1bFalseb0|0fi2bFalseb0|0fi3bTrueb0|0fi", 2, 9)]    // 8 has the type of mission 1, shown in slot 0
    [InlineData("29c1bFalseb0|0fi30bFalseb0|0fi3bTrueb0|0fi", 2, 31)] // 30 is shown in slot 1
    [InlineData("50c1bTrueb0|0fi2bFalseb0|0fi3bFalseb0|0fi", 0, 30)]  // past the last
    public void FinishMissionPicksTheNextMissionNotShown(string saved, int slot, int next)
    {
        MissionManager missions = Missions();
        // Deserialize replaces all three slots with the saved ones, so each row sets which ids the
        // other slots show.
        missions.Deserialize(saved);

        missions.FinishMission(slot);

        MissionPacket packet = missions.GetMissionPacket(slot);
        Assert.Equal(next, packet.mMissionId);
        Assert.Equal(next, packet.mMission.mId);
        Assert.False(packet.mIsCouldClaimed);
        // The saved text starts with the last id handed out, followed by "c"; the rows show the
        // next pick continuing from that number, e.g. 29 gives 31 because 30 is shown.
        Assert.StartsWith(next + "c", missions.Serialize());
    }

    [Fact]
    public void MissionsSerializeAndDeserializeTheirProgress()
    {
        MissionManager missions = Missions();
        missions.GetMissionPacket(0).mMission.mCurIntCount = 4;
        missions.GetMissionPacket(0).mMission.mCurFloatCount = 2.5f;
        missions.GetMissionPacket(1).mIsCouldClaimed = true;
        // FinishMission(2) replaces slot 2's mission 3 with mission 4, which also moves the
        // leading id of the saved text to 4.
        missions.FinishMission(2);

        string saved = missions.Serialize();
        Assert.Equal("4c1bFalseb4|2.5fi2bTrueb0|0fi4bFalseb0|0fi", saved);

        missions = Missions();
        Assert.Equal(0, missions.GetMissionPacket(0).mMission.mCurIntCount);
        missions.Deserialize(saved);
        Assert.Equal(4, missions.GetMissionPacket(0).mMission.mCurIntCount);
        Assert.Equal(2.5f, missions.GetMissionPacket(0).mMission.mCurFloatCount);
        Assert.True(missions.GetMissionPacket(1).mIsCouldClaimed);
        Assert.Equal(4, missions.GetMissionPacket(2).mMissionId);
        // Serializing again after Deserialize gives the same text back.
        Assert.Equal(saved, missions.Serialize());
    }

    // ---- PlayerData
    [Fact]
    public void PlayerDataSavedIsLoadedByTheNextStart()
    {
        PlayerData data = NewPlayerData();
        data.AddCherryNum(120);
        data.CompleteStage(1);
        data.SubmitStageRate(2, 40);
        data.m_IsOpenAudio = false;
        data.UnLockHero(5);
        data.mCurUseHeroID = 5;
        // Only the hurdle mode score is set, so the endless mode score loads as 0, while
        // mEndlessScore keeps its own value of 12.
        data.mScoreList[StageManager.ModeType.HurdleMode] = 33;
        data.mEndlessScore = 12;
        data.mIsFirstBonus = false;
        data.SaveData();

        // A second PlayerData built after SaveData reads every saved value; completing stage 1
        // reached stage 2 and left one gift.
        PlayerData loaded = NewPlayerData();

        Assert.Equal(120, loaded.GetCherryNum());
        Assert.Equal(2, loaded.GetMaxStageIndex());
        Assert.Equal(1, loaded.GetStageGift());
        Assert.Equal(100, loaded.GetStageRate(1));
        Assert.Equal(40, loaded.GetStageRate(2));
        Assert.False(loaded.m_IsOpenAudio);
        Assert.True(loaded.GetHeroProp(5).CheckIsGet());
        Assert.False(loaded.GetHeroProp(4).CheckIsGet());
        Assert.Equal(5, loaded.mCurUseHeroID);
        Assert.Equal(33, loaded.GetModeScore(StageManager.ModeType.HurdleMode));
        Assert.Equal(0, loaded.GetModeScore(StageManager.ModeType.EndlesMode));
        Assert.Equal(12, loaded.mEndlessScore);
        Assert.False(loaded.mIsFirstBonus);

        // A start that ends before it saves leaves the saved data to the next start.
        Assert.Equal(120, NewPlayerData().GetCherryNum());
    }

    [Fact]
    public void LoadDataCountsStagesBelowTheReachedOneAsDoneAndDefaultsTheRest()
    {
        PlayerData data = NewPlayerData();
        data.AddCherryNum(7);
        data.m_IsOpenAudio = false;

        // The JSON holds only maxStage and stageRate: stages below maxStage count as 100 whatever
        // their entry, stage 3 keeps its 55, stage 4 past the array is 0, and fields absent from
        // the text return to their defaults, so audio is on and cherries are 0 again.
        data.LoadData("{\"maxStage\":3,\"stageRate\":[0,0,55]}");

        Assert.Equal(new[] { 100, 100, 55, 0 }, Enumerable.Range(1, 4).Select(data.GetStageRate));
        Assert.Equal(3, data.GetMaxStageIndex());
        Assert.True(data.m_IsOpenAudio);
        Assert.Equal(0, data.GetCherryNum());
    }

    [Theory]
    [InlineData(1, 2, 1)]
    [InlineData(2, 1, 0)]
    public void CompleteStageUnlocksTheNextOnlyFromTheReachedStage(int stage, int reached, int gift)
    {
        PlayerData data = NewPlayerData();
        // Only completing the reached stage opens the next and adds a gift: a new player stands at
        // stage 1, so completing 1 gives 2 and one gift, while completing 2 changes nothing.
        data.CompleteStage(stage);
        Assert.Equal(reached, data.GetMaxStageIndex());
        Assert.Equal(gift, data.GetStageGift());
    }

    [Theory]
    [InlineData(40, 30, 40)]
    [InlineData(40, 60, 60)]
    public void SubmitStageRateKeepsTheBest(int first, int second, int kept)
    {
        PlayerData data = NewPlayerData();
        data.SubmitStageRate(3, first);
        // The lower second rate of 30 leaves 40; the higher 60 replaces it.
        data.SubmitStageRate(3, second);
        Assert.Equal(kept, data.GetStageRate(3));
    }

    // Hero 4 costs 50 cherries.
    [Theory]
    [InlineData(50, true, 0)]
    [InlineData(49, false, 49)]
    public void PayHeroNeedsItsPrice(int cherries, bool paid, int left)
    {
        PlayerData data = NewPlayerData();
        data.AddCherryNum(cherries);
        // Exactly the price is enough; on failure PayHero returns false and the cherries are
        // untouched.
        Assert.Equal(paid, data.PayHero(4));
        Assert.Equal(left, data.GetCherryNum());
    }

    [Theory]
    [InlineData(20, true, 0)]
    [InlineData(19, false, 19)]
    public void CostCherryNeedsEnough(int cherries, bool paid, int left)
    {
        PlayerData data = NewPlayerData();
        data.AddCherryNum(cherries);
        Assert.Equal(paid, data.CostCherry(20));
        Assert.Equal(left, data.GetCherryNum());
    }

    // ---- The store's answers (ID stands for the no-ads product). The no-ads purchase goes through the bridge, whose answer the row gives.
    [Theory]
    [InlineData("ID:::::1:::::USD:::::$0.99:::::GPA.1:::::sig", true)]
    [InlineData("ID:::::0:::::USD:::::$0.99:::::GPA.1:::::sig", false)]
    [InlineData("ID:::::1:::::USD:::::$0.99:::::GPA.1", false)]
    [InlineData("ID:::::yes:::::USD:::::$0.99:::::GPA.1:::::sig", false)]
    [InlineData("ID:1:USD:$0.99:GPA.1:sig", false)]
    public void PurchaseAnswerSetsNoAdsOnlyWhenWellFormedAndPaid(string answer, bool noAds)
    {
        Boot();
        bool? returned = null;
        Shop.Inst.noAdsReturned += ok => returned = ok;
        // The bridge answers purchase with 0, and the store's answer arrives only through the
        // purchaseCallBack message, so the shop stays in mPurchaseProcessing until that message.
        Bridge("purchase", 0);  // the store takes the order; its answer is the row's

        Shop.Inst.NoAds();
        Assert.True(Shop.Inst.mPurchaseProcessing);
        // Fields are split by ":::::" with the paid flag second: six fields with flag 1 set
        // no-ads; flag 0, a missing last field, a non-numeric flag or single-colon separators
        // leave it off. Every row ends the processing.
        GameObject.Find("SDKCallBack").SendMessage("purchaseCallBack", answer.Replace("ID", Shop.Inst.NoadsID));

        Assert.False(Shop.Inst.mPurchaseProcessing);
        Assert.Equal(noAds, Shop.Inst.IsNoAds);
        // noAdsReturned reports true only for a paid answer; the other rows leave returned null or
        // false.
        Assert.Equal(noAds, returned == true);
        // a paid answer is kept in the shop config
        Shop.Inst.IsNoAds = false;
        // Clearing IsNoAds and loading the config again restores it only when the paid answer
        // saved it.
        ShopConfigHelper.LoadConfig();
        Assert.Equal(noAds, Shop.Inst.IsNoAds);
    }

    [Theory]
    [InlineData("ID:USD:$0.99:1", "$0.99", "$", 0.99f)]
    [InlineData("ID:USD:$0.99:0", null, "", 0f)]
    [InlineData("ID:USD:$0.99", null, "", 0f)]
    [InlineData("ID:USD:$0.99:x", null, "", 0f)]
    [InlineData(":USD:$0.99:1", null, "", 0f)]
    [InlineData("other:USD:$0.99:1", null, "", 0f)]
    [InlineData("", null, "", 0f)]
    public void PriceAnswerSetsTheNoAdsPriceOnlyWhenWellFormedAndEnabled(string answer, string price, string unit, float amount)
    {
        Boot();
        // The price answer is id, currency, price and an enabled flag split by ":"; only the row
        // with the shop's own id, four fields and flag 1 sets the price, splitting "$0.99" into
        // unit "$" and amount 0.99. A blank or foreign id, a flag of 0 or x, three fields or an
        // empty answer leave price null, unit "" and amount 0.
        GameObject.Find("Shop").SendMessage("getProductPriceCallBack", answer.Replace("ID", Shop.Inst.NoadsID));
        Assert.Equal(price, Shop.Inst.Price);
        Assert.Equal(unit, Shop.Inst.NoadsPriceUnit);
        Assert.Equal(amount, Shop.Inst.NoadsPriceAmount, 3);
    }

    // ---- Ad counters. Global.Init leaves the big-ad counter at 2, so the first check is the third.
    [Theory]
    [InlineData(false, 0, 2, 0)]
    [InlineData(false, 1, 0, 2)]
    [InlineData(true, 1, 2, 0)]
    public void BigAdShowsEveryThirdCheckWhenReadyAndAdsAreOn(bool noAds, int ready, int countAfter, int shows)
    {
        Boot();
        Shop.Inst.IsNoAds = noAds;
        List<string> calls = Bridge("ifSucFetchBigAd", ready);

        // Four checks from 2: with ads on and a ready ad, the first check is the third count and
        // shows, the counter restarts at 0, climbs to 2 and the fourth check shows again, giving
        // two shows and a count of 0; an ad not ready, or no-ads bought, leaves the counter at 2
        // and shows nothing.
        for (int i = 0; i < 4; i++)
        {
            Game.CheckIsShowBigAd();
        }

        Assert.Equal(countAfter, Game.BigAdCount);
        Assert.Equal(shows, calls.Count(c => c == "showBigAd"));
    }

    [Fact]
    public void PushAdShowsEveryThirdCheckAndIsFetchedBefore()
    {
        Boot();
        List<string> calls = Bridge();

        // The four checks give false, false, true, false: the third shows the square ad, with a
        // fetch before that show and another after it.
        bool[] shown = Enumerable.Range(0, 4).Select(i => Game.CheckIsShowPushAd()).ToArray();

        Assert.Equal(new[] { false, false, true, false }, shown);
        // Only calls ending in Square are compared, so other bridge calls do not disturb the
        // order.
        Assert.Equal(new[] { "FetchSquare", "ShowSquare", "FetchSquare" }, calls.Where(c => c.EndsWith("Square")));
    }

    // ---- Voice thresholds: sensitivity (AudioRate) -> dB thresholds of idle, move and full jump.
    [Theory]
    [InlineData(0f, 100f, 100f, 100f)]
    [InlineData(0.25f, -12.5f, 4f, 10.5f)]
    [InlineData(0.5f, -20f, 0f, 6f)]
    [InlineData(0.75f, -40f, -10f, 0.5f)]
    [InlineData(1f, -60f, -20f, -5f)]
    public void SensitivitySetsTheVoiceThresholds(float audioRate, float idle, float move, float fullJump)
    {
        Boot();
        Game.AudioRate = audioRate;
        // SetActionValue derives the three thresholds from AudioRate and writes them to Main; a
        // rate of 0 puts all three at 100 dB, far above the 15.6 dB of rms 0.6, and higher rates
        // lower all three.
        Game.SetActionValue();
        Assert.Equal(idle, Main.valueOfIdel, 3);
        Assert.Equal(move, Main.valueOfMove, 3);
        Assert.Equal(fullJump, Main.valueOfMaxJump, 3);
    }

    // The level's hero under a steady microphone level (dB = 20 log10(rms / 0.1)); a jump's force grows up to the full-jump level.
    [Theory]
    [InlineData(0.5f, 0.1414f, "air", 0.5f)]
    [InlineData(0.5f, 0.6f, "air", 1f)]
    [InlineData(1f, 0.005f, "move", 0f)]
    [InlineData(1f, 0.05f, "air", 0.93f)]
    [InlineData(0f, 0.6f, "idle", 0f)]
    public void VoiceLevelChoosesIdleMoveOrJumpByTheThresholds(float audioRate, float rms, string state, float force)
    {
        // first start: close the help, open level select, start level 1 (a blank level: its length is set here)
        Home();
        Tap("btnBoard/endless");
        Wait(2.5f);
        Tap("grid/0");
        Wait(2f);
        Single<StageManager>.m_Instance.totalDis = 1000;
        Game.AudioRate = audioRate;
        Game.SetActionValue();
        Assert.Equal("idle", Main.Hero.m_Machine.m_CurStateName);

        // Worked rows: rms 0.1414 is 3 dB, between move 0 and full jump 6 at rate 0.5, so the
        // force is 3/6 = 0.5; rms 0.6 is 15.6 dB, past 6, so 1. At rate 1, rms 0.05 is -6 dB,
        // giving (-6 + 20)/(-5 + 20) = 0.93; rms 0.005 is -26 dB, between idle -60 and move -20,
        // so the hero moves without jumping. At rate 0 even 15.6 dB stays under 100 and the hero
        // idles.
        Mic(rms);
        Wait(0.1f);

        Assert.Equal(state, Main.Hero.m_Machine.m_CurStateName);
        Assert.Equal(force, Main.jumpForceRate, 1);
    }

    // ---- UGUIManager: a panel of the test's own, to see which calls the manager makes.
    class ProbePanel : UIBase
    {
        /// <summary>
        /// Count OnEnter, Run and OnApplicationFocus calls; Run and the focus override skip the
        /// base versions and only count.
        /// </summary>
        public int Enters, Runs, Focus;

        public override void OnEnter(params object[] paras)
        {
            Enters++;
            base.OnEnter(paras);
        }

        public override void Run(float SecTime)
        {
            Runs++;
        }

        public override void OnApplicationFocus(bool isFocus)
        {
            Focus++;
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void OpenRunsTheEnterAnimationUnlessSkippedAndOpensOnce(bool skipEnter)
    {
        Boot();
        int called = 0;
        // The third argument runs once the panel is open: at once with skipEnter, otherwise after
        // the enter animation, within 1.2 s; the panel's animator is the Animator on its resource.
        ProbePanel panel = Panels.OpenUI<ProbePanel>("UGUI_Probe", skipEnter, () => called++);

        Assert.Equal(skipEnter ? UIBase.UIState.Run : UIBase.UIState.Enter, panel.state);
        Assert.Equal(!skipEnter, panel.isLock);
        Assert.Equal(skipEnter ? 1 : 0, called);
        Assert.NotNull(Host.FindActive("Canvas/UI/UGUI_Probe(Clone)"));
        Assert.Same(panel.resource.GetComponent<Animator>(), panel.animator);

        Wait(1.2f);
        Assert.Equal(1, called);
        Assert.False(panel.isLock);
        Assert.True(panel.Runs > 0);

        // Opening an open panel returns the same object without entering again; Enters is 1 only
        // when the first open played the enter, so a skipped enter never reaches OnEnter.
        Assert.Same(panel, Panels.OpenUI<ProbePanel>("UGUI_Probe"));
        Assert.Equal(skipEnter ? 0 : 1, panel.Enters);
    }

    [Fact]
    public void EnterStaysLockedWhenThePanelAsks()
    {
        Boot();
        ProbePanel panel = Panels.OpenUI<ProbePanel>("UGUI_Probe");
        // SetEnterUnlock(false) keeps the lock after the enter ends, even though the panel reaches
        // Run.
        panel.SetEnterUnlock(false);
        Wait(1.2f);
        Assert.Equal(UIBase.UIState.Run, panel.state);
        Assert.True(panel.isLock);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CloseKeepsItsFirstCallbackAndHidesOrDestroys(bool destroy)
    {
        Boot();
        ProbePanel panel = Panels.OpenUI<ProbePanel>("UGUI_Probe", true);
        int first = 0, second = 0;

        // The second close arrives while the first is running: its callback is dropped and its
        // destroy flag ignored, so the first call alone decides whether the panel is hidden or
        // destroyed.
        Panels.CloseUI("UGUI_Probe", false, destroy, () => first++);
        Panels.CloseUI("UGUI_Probe", true, !destroy, () => second++);
        Assert.Equal(UIBase.UIState.Exit, panel.state);
        Assert.True(panel.isLock);

        Wait(1.2f);
        Assert.Equal(1, first);
        Assert.Equal(0, second);
        Assert.Null(Host.FindActive("Canvas/UI/UGUI_Probe(Clone)"));
        // A hidden panel stays registered and reopens as the same object; a destroyed one is gone
        // and reopening builds a new one, and either way the reopen calls OnEnter once.
        Assert.Equal(destroy ? null : panel, Panels.GetUI<ProbePanel>("UGUI_Probe"));

        ProbePanel again = Panels.OpenUI<ProbePanel>("UGUI_Probe");
        Assert.Equal(destroy, again != panel);
        Assert.Equal(1, again.Enters);
    }

    [Fact]
    public void VirtualOpenShowsAPanelLockedWithoutUpdatesUntilOpenedForReal()
    {
        Boot();
        ProbePanel panel = Panels.OpenUI<ProbePanel>("UGUI_Probe", true);
        Panels.CloseUI("UGUI_Probe", true);
        Wait(0.1f);

        // A virtual open shows the closed panel but keeps it locked, with no Run or focus calls; a
        // virtual close hides it again and unlocks it.
        Panels.virtualOpenUI("UGUI_Probe");
        int runs = panel.Runs;
        Wait(0.5f);
        Panels.OnApplicationFocus(true);
        Assert.NotNull(Host.FindActive("Canvas/UI/UGUI_Probe(Clone)"));
        Assert.True(panel.isLock);
        Assert.Equal(runs, panel.Runs);
        Assert.Equal(0, panel.Focus);

        Panels.virtualCloseUI("UGUI_Probe");
        Assert.Null(Host.FindActive("Canvas/UI/UGUI_Probe(Clone)"));
        Assert.False(panel.isLock);

        Panels.virtualOpenUI("UGUI_Probe");
        // A real open after a virtual open brings back Run and focus calls and drops the lock.
        Panels.OpenUI<ProbePanel>("UGUI_Probe", true);
        Wait(0.5f);
        Panels.OnApplicationFocus(true);
        Assert.True(panel.Runs > runs);
        Assert.Equal(1, panel.Focus);
        Assert.False(panel.isLock);
    }

    [Fact]
    public void PanelCallsOnUnknownNamesDoNothingButPushDownThrows()
    {
        Boot();
        Panels.LockUI("UGUI_None");
        Panels.UnLockUI("UGUI_None");
        Panels.CloseUI("UGUI_None");
        Panels.virtualOpenUI("UGUI_None");
        Panels.virtualCloseUI("UGUI_None");
        Wait(0.1f);
        Assert.Null(Panels.GetUI<UIBase>("UGUI_None"));
        Assert.Null(Panels.GetUI<UGUI_Relive>("UGUI_Pause"));
        // Calls on an unknown name are ignored, and GetUI returns null for an unknown name or for
        // a panel of another type; PushDown alone throws.
        Assert.Throws<KeyNotFoundException>(() => Panels.PushDown("UGUI_None"));
    }

    // ---- Endless platforms: each one reachable from the one before, its cherry above the gap or hidden.
    [Fact]
    public void EndlessNodesStayWithinJumpReach()
    {
        GameObject cherry = new GameObject("cherry");
        cherry.AddComponent<Cherry>();
        // The first node starts from a height of -1.4 and a right edge of 9, the second from the
        // first; then the two alternate, each reset from the other 200 times, so every step is
        // checked against the node just before it.
        StageManager.EndlessNode[] ring = { new StageManager.EndlessNode(new GameObject("g0"), -1.4f, 9f, cherry), null };
        CheckReach(ring[0], -1.4f, 9f, cherry);
        ring[1] = new StageManager.EndlessNode(ring[0], new GameObject("g1"), cherry);
        CheckReach(ring[1], ring[0].heightValue, ring[0].rightBoardPos, cherry);
        for (int i = 0; i < 200; i++)
        {
            StageManager.EndlessNode last = ring[(i + 1) % 2];
            ring[i % 2].ResetEndlessNode(last);
            CheckReach(ring[i % 2], last.heightValue, last.rightBoardPos, cherry);
        }
    }

    static void CheckReach(StageManager.EndlessNode node, float lastHeight, float lastRight, GameObject cherry)
    {
        // A node's height stays between the lowest height and the last height plus one jump,
        // capped at the highest height.
        Assert.InRange(node.heightValue, StageManager.minHieght, Math.Min(lastHeight + StageManager.maxJumpHeight, StageManager.maxHeight));
        Assert.InRange(node.width, StageManager.minWidth, StageManager.maxWidth);
        Assert.Equal(node.heightValue - lastHeight, node.relativeHeight, 4);
        Assert.InRange(node.time, 0.3f, 1.45f);
        // time sets the gap: the node starts 3.5 × time after the last right edge and ends width
        // further, e.g. last edge 9, time 1 and width 2 give a right edge of 14.5 and a centre
        // xPos of 13.5.
        Assert.Equal(lastRight + 3.5f * node.time + node.width, node.rightBoardPos, 3);
        Assert.Equal(node.rightBoardPos - node.width / 2, node.xPos, 4);
        // The object sits 5.5 below the node's height, and its x scale is width / 0.44, e.g. width
        // 2.2 scales to 5.
        Assert.Equal(new Vector3(node.xPos, node.heightValue - 5.5f, 0), node.obj.transform.localPosition);
        Assert.Equal(node.width / 0.44f, node.obj.transform.localScale.x, 3);
        // A shown cherry must lie between the last right edge and this node's right edge; a hidden
        // one is not checked.
        if (cherry.activeSelf)
        {
            Assert.InRange(cherry.transform.localPosition.x, lastRight, node.rightBoardPos);
        }
    }
}
