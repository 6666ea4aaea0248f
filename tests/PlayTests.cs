// Jobs of the main screen and the stage mode: start, settings, help, level select, play by voice, win, fail, relive.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Helpers of PlayTests and ModeTests: the way a player reaches a running game.
public abstract class PlayTest : GameTest
{
    // Level select from the main screen, then a level; returns once the stage runs.
    protected static void StartLevel(int level)
    {
        // The waits give each panel time to change, and grid children count from 0, so level n is
        // tapped as "grid/" + (n - 1), e.g. level 1 is grid/0.
        Tap("btnBoard/endless");
        Wait(2.5f);
        Tap("grid/" + (level - 1));
        Wait(2f);
    }

    // A collision message as the physics would deliver it, from an object on the given layer.
    protected static void Hit(GameObject target, string layer, string name = null)
    {
        // The colliding object is named after its layer unless a name is given, as the relive test
        // does with "board_t".
        GameObject other = new GameObject(name ?? layer);
        other.layer = LayerMask.NameToLayer(layer);
        // SendMessage calls OnCollisionEnter2D on each script of the target that has it, so the
        // hero reacts as if physics had reported the contact, with no real body touching it.
        target.SendMessage("OnCollisionEnter2D", new Collision2D(other));
    }

    protected static StageManager Stage
    {
        get { return Single<StageManager>.m_Instance; }
    }

    protected static T UI<T>(string name) where T : UIBase
    {
        return Single<UGUIManager>.m_Instance.GetUI<T>(name);
    }

    protected static string TipText()
    {
        // Joins the texts of every Text under Canvas/TipsRoot with "|", e.g. two tips "A" and "B"
        // give "A|B".
        return string.Join("|", GameObject.Find("Canvas/TipsRoot").GetComponentsInChildren<Text>().Select(x => x.text));
    }

    protected static PlayerData Data
    {
        get { return Game.mPlayerData; }
    }

    protected Hero Hero
    {
        get { return Main.Hero; }
    }

    // A loud shout makes the hero jump; with no ground delivered under it, it falls out of the game.
    protected void Fall()
    {
        // rms 0.2 is the loud, jumping row of VoiceLevelPicksTheHeroAction; 0.1 s of it starts the
        // jump, silence stops further input, and 3 s lets the hero drop and the game react.
        Mic(0.2f);
        Wait(0.1f);
        Mic(0);
        Wait(3f);
    }

    // Runs frames until the condition holds, at most the given seconds.
    protected static void WaitFor(Func<bool> condition, float seconds)
    {
        // One pass per 1/60 s, so 10 seconds allow up to 600 passes; the loop stops early once the
        // condition holds and ends without failing on timeout, leaving the failure to the caller's
        // assertions.
        for (int i = 0; i < seconds * 60 && !condition(); i++)
        {
            Wait(1f / 60f);
        }
    }
}

public class PlayTests : PlayTest
{
    // Moves the hero by a moderate voice until the stage shows the rate, then hushes.
    void WalkTo(int rate)
    {
        // 0.05 is the walking row of VoiceLevelPicksTheHeroAction; stageRate is the progress shown
        // as a percentage, so WalkTo(40) stops at the first frame showing 40 or more.
        Mic(0.05f);
        WaitFor(() => Stage.stageRate >= rate, 10f);
        // Hushing stops the walk so the next step starts from a standing hero; the short wait lets
        // the silence take effect.
        Mic(0);
        Wait(0.1f);
    }

    [Fact]
    public void FirstStartShowsHelpThenStartsTheMicrophone()
    {
        Boot();
        Wait(1.5f);
        Assert.True(IsOpen("UGUI_Help"), Screen());
        Assert.False(Microphone.IsRecording(null));

        Tap("UGUI_Help(Clone)/board/back");
        Wait(3f);

        Assert.False(IsOpen("UGUI_Help"));
        Assert.True(Microphone.IsRecording(null));
        Assert.True(Game.IsRequestMicphone);
        Restart();
        Wait(1.5f);
        Assert.True(IsOpen("UGUI_NewMain"));
        Assert.False(IsOpen("UGUI_Help"));
    }

    // Without the permission the game asks the phone for it and leaves the microphone off.
    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void MicrophonePermissionDecidesRecording(int granted, bool recording)
    {
        int asked = 0;
        // The bridge answers isHaveMicrophone with the row's value and null to anything else, and
        // counts requestMicrophone calls: granted 1 records with no request, granted 0 asks once
        // and stays silent.
        AndroidJavaClass.Override = (method, args) =>
        {
            if (method == "requestMicrophone")
            {
                asked++;
            }
            return method == "isHaveMicrophone" ? (object)granted : null;
        };
        Home();
        Assert.Equal(recording, Microphone.IsRecording(null));
        Assert.Equal(recording ? 0 : 1, asked);
    }

    [Fact]
    public void SoundOffIsKeptAfterRestartAndSettingsClose()
    {
        Home();
        Tap("UGUI_NewMain(Clone)/setting");
        Wait(1.5f);
        // An open settings panel locks the main screen, and closing it unlocks it again.
        Assert.True(UI<UGUI_NewMain>("UGUI_NewMain").CheckIsLock());

        // Turning sound off saves m_IsOpenAudio false and zeroes the sound volume at once; after
        // the restart the music volume is zero too, and turning sound on again brings the sound
        // volume back to 1.
        Tap("board/sound");
        Assert.False(Data.m_IsOpenAudio);
        Assert.Equal(0f, Single<AudioManager>.m_Instance.m_SoundValue);
        Tap("board/close");
        Wait(1.5f);
        Assert.False(IsOpen("UGUI_Set"));
        Assert.False(UI<UGUI_NewMain>("UGUI_NewMain").CheckIsLock());

        Restart();
        Assert.False(Game.mPlayerData.m_IsOpenAudio);
        Assert.Equal(0f, Single<AudioManager>.m_Instance.m_MusicValue);
        Tap("UGUI_NewMain(Clone)/setting");
        Wait(1.5f);
        Tap("board/sound");
        Assert.True(Game.mPlayerData.m_IsOpenAudio);
        Assert.Equal(1f, Single<AudioManager>.m_Instance.m_SoundValue);
    }

    // A paused sound is kept through the frames of the pause and plays again on the resume.
    [Fact]
    public void PausedSoundPlaysAgainOnResume()
    {
        Home();
        AudioManager audio = Single<AudioManager>.m_Instance;
        // The wait lets frames pass while paused, so the resume must still find the "win" sound in
        // mSounds and play it.
        audio.AddSound("win");
        audio.PauseAudio();
        Wait(0.1f);
        audio.ResumeAudio();
        Assert.Contains(audio.mSounds, sound => sound.clip.name == "win" && sound.isPlaying);
    }

    [Fact]
    public void HelpOpensFromMainAndCloses()
    {
        Home();
        Tap("UGUI_NewMain(Clone)/help");
        Wait(1.5f);
        Assert.True(IsOpen("UGUI_Help"));
        Assert.Equal("How to Play", TextAt("UGUI_Help(Clone)/board/text1"));
        Assert.True(UI<UGUI_NewMain>("UGUI_NewMain").CheckIsLock());

        Tap("UGUI_Help(Clone)/board/back");
        Wait(1.5f);
        Assert.False(IsOpen("UGUI_Help"));
        Assert.False(UI<UGUI_NewMain>("UGUI_NewMain").CheckIsLock());
    }

    [Fact]
    public void LevelSelectShowsFifteenLevelsWithLocksAndProgress()
    {
        Home();
        // Completing stages 1 and 2 reaches stage 3, which is given 40% walked.
        Data.CompleteStage(1);
        Data.CompleteStage(2);
        Data.CancelStageGift();
        Data.SubmitStageRate(3, 40);
        Tap("btnBoard/endless");
        Wait(2.5f);

        UGUI_LevelChoose choose = UI<UGUI_LevelChoose>("UGUI_LevelChoose");
        Assert.Equal(15, choose.mLevelList.Count);
        // Stages 1 to 3 are open and every stage from 4 on is locked; grid/1 is stage 2, shown
        // complete, and grid/2 is stage 3 with its 40%.
        Assert.Equal(new[] { false, false, false, true }, choose.mLevelList.Take(4).Select(u => u.mLock.activeSelf));
        Assert.True(choose.mLevelList.Skip(3).All(u => u.mLock.activeSelf));
        Assert.Equal("100%", TextAt("grid/1/progress/des"));
        Assert.Equal("40%", TextAt("grid/2/rate/des"));

        // grid/3 is the locked stage 4, so the tap leaves level select open and starts no game.
        Tap("grid/3");
        Wait(2f);
        Assert.True(IsOpen("UGUI_LevelChoose"));
        Assert.False(IsOpen("UGUI_GameRun"));
    }

    // Each arrow tap scrolls by a seventh of the list, within its ends.
    [Theory]
    [InlineData("down,down", 5f / 7)]
    [InlineData("down,down,up", 6f / 7)]
    [InlineData("up", 1f)]
    public void LevelSelectArrowsScroll(string taps, float position)
    {
        Home();
        Tap("btnBoard/endless");
        Wait(2.5f);
        // Arrows are tapped in the row's order, e.g. "down,down,up" taps downArrow twice then
        // upArrow.
        foreach (string arrow in taps.Split(','))
        {
            Tap("centerDown/" + arrow + "Arrow");
        }
        Wait(0.5f);
        // From the top at 1, each down subtracts 1/7 and each up adds it: two downs give 5/7, a
        // following up 6/7, and an up at the top stays at 1; compared to three decimals.
        Assert.Equal(position, UI<UGUI_LevelChoose>("UGUI_LevelChoose").sr.verticalNormalizedPosition, 3);
    }

    [Fact]
    public void LevelOneWonByVoiceShowsClearAndUnlocksLevelTwo()
    {
        Home();
        StartLevel(1);
        Assert.Equal("LV 1", TextAt("UGUI_GameRun(Clone)/curStage"));
        Stage.totalDis = 10f;
        Press(KeyCode.R);
        // Pressing R alone must leave the hero short of the Win state.
        Assert.False(Hero.IsState(HeroStateBase.StateType.Win));

        WalkTo(20);
        Assert.Equal(Stage.stageRate + "%", TextAt("UGUI_GameRun(Clone)/rate"));
        // A loud shout lifts the hero; while it is airborne it is given ground and then the end
        // flag, and the end flag wins the stage.
        Mic(0.2f);
        Wait(0.1f);
        Assert.True(Hero.IsState(HeroStateBase.StateType.Air));
        Hit(Main.HeroObj, "Ground");
        Hit(Main.HeroObj, "End");
        Mic(0);
        Wait(2f);

        Assert.True(IsOpen("UGUI_Clear"), Screen());
        Assert.Equal("Level Clear!", TextAt("UGUI_Clear(Clone)/Title"));
        // The win records 100% as the best, opens stage 2 (GetMaxStageIndex is 2) and leaves one
        // stage gift.
        Assert.Equal("100%", TextAt("rateBoard/bestRate/rate"));
        Assert.Equal(2, Data.GetMaxStageIndex());
        Assert.Equal(1, Data.GetStageGift());
    }

    // Silence keeps the hero standing, a moderate voice walks, a loud one jumps.
    [Theory]
    [InlineData(0f, HeroStateBase.StateType.Idle)]
    [InlineData(0.05f, HeroStateBase.StateType.Move)]
    [InlineData(0.2f, HeroStateBase.StateType.Air)]
    public void VoiceLevelPicksTheHeroAction(float rms, HeroStateBase.StateType state)
    {
        Home();
        StartLevel(1);
        Stage.totalDis = 100f;
        Vector3 start = Main.HeroObj.transform.position;
        Mic(rms);
        Wait(0.3f);
        Assert.True(Hero.IsState(state), Screen());
        // Any voice moves the hero right, but only the loud row raises it, so 0.05 walks flat and
        // 0.2 also climbs.
        Assert.Equal(rms > 0, Main.HeroObj.transform.position.x > start.x);
        Assert.Equal(rms > 0.1f, Main.HeroObj.transform.position.y > start.y);
    }

    // The stage is won either at its end flag or when the walked distance reaches 100%.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void StageWinEndsAtFlagOrFullProgress(bool byFlag)
    {
        Home();
        StartLevel(1);
        // A total distance of 2 keeps the walk to 100% short; both ways must end in Win, the clear
        // screen and a saved rate of 100.
        Stage.totalDis = 2f;
        if (byFlag)
        {
            Hit(Main.HeroObj, "End");
        }
        else
        {
            WalkTo(100);
        }
        Assert.True(Hero.IsState(HeroStateBase.StateType.Win));
        Wait(2f);
        Assert.True(IsOpen("UGUI_Clear"));
        Assert.Equal(100, Data.GetStageRate(1));
    }

    [Fact]
    public void ClearScreenContinueGivesTheStageGift()
    {
        Home();
        StartLevel(1);
        // The end flag wins at once; continue on the clear screen returns to level select with the
        // bonus panel opened with mComeFrom 1, and the hero hidden.
        Hit(Main.HeroObj, "End");
        Wait(2.5f);
        Tap("UGUI_Clear(Clone)/continue");
        Wait(4f);

        Assert.True(IsOpen("UGUI_LevelChoose"));
        Assert.True(IsOpen("UGUI_Bonus"), Screen());
        Assert.Equal(1, UI<UGUI_Bonus>("UGUI_Bonus").mComeFrom);
        Assert.False(Main.HeroObj.activeSelf);
        // Opening the bonus and claiming on its second page pays 50 cherries and uses up the gift.
        Tap("board/beginIn");
        Wait(6f);
        Tap("board/SecondPage/claim");
        Wait(3f);
        Assert.Equal(50, Data.GetCherryNum());
        Assert.Equal(0, Data.GetStageGift());
    }

    // A fall ends in the relive offer only when the video is ready and 30% of the stage is walked.
    [Theory]
    [InlineData(40, 1, "UGUI_Relive")]
    [InlineData(20, 1, "UGUI_Clear")]
    [InlineData(40, 0, "UGUI_Clear")]
    public void StageFallOffersReliveOrClear(int walked, int videoReady, string panel)
    {
        // Rows: 40% walked with a ready video gives the offer; 20% is under 30%, so even a ready
        // video gives the clear screen; 40% without a video also gives the clear screen.
        AndroidJavaClass.Override = (method, args) => method == "ifSucFetchIncentivizedVideo" ? (object)videoReady : null;
        Home();
        StartLevel(1);
        Stage.totalDis = 10f;
        WalkTo(walked);
        Fall();

        Assert.False(Main.HeroObj.activeSelf);
        Assert.True(IsOpen(panel), Screen());
        if (panel == "UGUI_Clear")
        {
            // A failed stage shows "Failed", keeps stage 2 locked (the reached stage stays 1) and
            // saves the walked rate as stage 1's rate.
            Assert.Equal("Failed", TextAt("UGUI_Clear(Clone)/Title"));
            Assert.Equal(1, Data.GetMaxStageIndex());
            Assert.Equal(Stage.stageRate, Data.GetStageRate(1));
        }
    }

    [Fact]
    public void TrapKillsTheHeroAndRetryRestartsTheStage()
    {
        Home();
        StartLevel(1);
        Stage.totalDis = 10f;
        WalkTo(10);
        // A trap kills at once with no fall; continue on the clear screen then restarts the same
        // stage at 0% with the hero back at Main.originalPos, and a moderate voice moves it again.
        Hit(Main.HeroObj, "Trap");
        Assert.True(Hero.IsState(HeroStateBase.StateType.Dead));
        Wait(2.5f);
        Assert.True(IsOpen("UGUI_Clear"));

        Tap("UGUI_Clear(Clone)/continue");
        Wait(2f);
        Assert.True(IsOpen("UGUI_GameRun"));
        Assert.Equal("0%", TextAt("UGUI_GameRun(Clone)/rate"));
        Assert.Equal(Main.originalPos.x, Main.HeroObj.transform.position.x, 3);
        Mic(0.05f);
        Wait(0.3f);
        Assert.True(Hero.IsState(HeroStateBase.StateType.Move));
    }

    // A monster stands without a body, through a pause too, until the hero comes near; then it walks with one.
    [Fact]
    public void MonsterGetsItsBodyOnlyWhenItMoves()
    {
        Home();
        StartLevel(1);
        Stage.totalDis = 10f;
        GameObject mon = new GameObject("monster");
        mon.AddComponent<Spine.Unity.SkeletonAnimation>();
        MonColliderCheck check = mon.AddComponent<MonColliderCheck>();
        // The monster stands 4 units ahead with a range of 2, so the hero must walk before it
        // wakes; the pause and resume in between must not give it a Rigidbody2D.
        check.RunCheckRange = 2f;
        mon.transform.position = Main.HeroObj.transform.position + new Vector3(4f, 0f, 0f);
        Stage.MonsterList.Add(check);
        Wait(0.1f);
        Tap("Pause/click");
        Wait(1.5f);
        Tap("UGUI_Pause(Clone)/continue");
        Wait(1.5f);
        Assert.Null(mon.GetComponent<Rigidbody2D>());

        Mic(0.05f);
        WaitFor(() => check.monster.IsState(MonStateBase.StateType.Move), 5f);
        // Assert.Single checks that waking adds exactly one Rigidbody2D.
        Assert.Single(mon.GetComponents<Rigidbody2D>());
    }

    [Fact]
    public void RewardedVideoRelivesOnceThenTheFallEndsTheStage()
    {
        Home();
        StartLevel(1);
        Stage.totalDis = 10f;
        WalkTo(40);
        // Ground named board_t is delivered at 40%, and the position there is kept to compare with
        // the relive position.
        Hit(Main.HeroObj, "Ground", "board_t");
        Vector3 landed = Main.HeroObj.transform.position;
        Fall();
        Assert.True(IsOpen("UGUI_Relive"));

        Wait(1.5f);
        // yes is tapped 1.5 s after the offer opens; the relive hides the offer, shows the hero,
        // restarts the game, puts the hero at the kept x within one decimal and keeps the rate.
        Tap("board/yes");
        Wait(1.2f);
        Assert.False(IsOpen("UGUI_Relive"));
        Assert.True(Main.HeroObj.activeSelf);
        Assert.True(Main.IsGameStart);
        Assert.Equal(landed.x, Main.HeroObj.transform.position.x, 1);
        Assert.Equal(Stage.stageRate + "%", TextAt("UGUI_GameRun(Clone)/rate"));

        // Without further input the stage ends in the clear screen within 4 s; the offer is not
        // given a second time.
        Wait(4f);
        Assert.True(IsOpen("UGUI_Clear"), Screen());
    }

    // Refusing the offer, or letting its three seconds run out, leads to the clear screen.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ReliveRefusedOrTimedOutShowsClear(bool refuse)
    {
        Home();
        StartLevel(1);
        Stage.totalDis = 10f;
        WalkTo(40);
        Fall();
        Wait(1.5f);
        if (refuse)
        {
            // The no button shows up only after the offer has been open a while, so the test waits
            // up to 3 s for it before tapping.
            WaitFor(() => Host.FindActive("board/no/click") != null, 3f);
            Tap("board/no/click");
            Wait(1.5f);
        }
        else
        {
            // Waiting 4 s outlasts the offer's three seconds; either way the stage ends with
            // IsGameStart false.
            Wait(4f);
        }
        Assert.False(IsOpen("UGUI_Relive"));
        Assert.True(IsOpen("UGUI_Clear"), Screen());
        Assert.False(Main.IsGameStart);
    }
}
