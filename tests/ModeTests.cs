// Jobs of the other modes and of the game HUD: endless, hurdle, marathon, pause, focus loss, sensitivity, camera.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Uses Data, Stage, Hero and the helpers Fall, Hit, WaitFor, StartLevel and TipText from its base,
/// along with GameTest's taps and fed microphone. Each test starts again from a fresh boot.
/// </summary>
public class ModeTests : PlayTest
{
    // A saved game whose level 5 is done (which unlocks endless), back on the main screen.
    void HomeAfterLevel(int completed)
    {
        Home();
        for (int i = 1; i <= completed; i++)
        {
            // The stages are not saved here; the quit inside Restart writes them before the second
            // start.
            Data.CompleteStage(i);
        }
        Restart();
        // The extra second lets the main screen of the second start settle before any tap.
        Wait(1f);
    }

    void StartEndless()
    {
        HomeAfterLevel(5);
        // Tapping the stage button on the main screen is what starts the endless run.
        Tap("btnBoard/stage");
        Wait(2f);
    }

    // The mode menu, reached from the main screen of a second start (no help asks for the microphone then).
    void StartFromModeMenu(int item)
    {
        // Zero completed levels gives just a second start; item 2 of the mode menu is hurdle and
        // item 3 is marathon.
        HomeAfterLevel(0);
        Tap("btnBoard/modes");
        Wait(3f);
        Tap("UGUI_Main(Clone)/centerDown/mask/sv/grid/" + item);
        Wait(2f);
    }

    // Walks to the next platform of the endless run and lands on it.
    GameObject LandOnPlatform(int index)
    {
        StageManager.EndlessNode node = Stage.mEndlessNodeList[index];
        // A quiet voice makes the hero walk, and the wait ends once the hero reaches the node's x,
        // failing after 10 s.
        Mic(0.05f);
        WaitFor(() => Main.HeroObj.transform.position.x >= node.xPos, 10f);
        // The node is put on the Ground layer so that the collision sent next counts as a landing
        // on ground.
        node.obj.layer = LayerMask.NameToLayer("Ground");
        Main.HeroObj.SendMessage("OnCollisionEnter2D", new Collision2D(node.obj));
        return node.obj;
    }

    // Endless opens after level 5; before, its button only shows how to unlock it, with the refusal sound.
    [Theory]
    [InlineData(4, false)]
    [InlineData(5, true)]
    public void EndlessUnlocksAfterLevelFive(int completed, bool unlocked)
    {
        HomeAfterLevel(completed);
        Assert.Equal(!unlocked, Host.FindActive("btnBoard/stage/lock") != null);
        Tap("btnBoard/stage");
        // An unlocked endless button shows no tip, so the tip text is empty.
        Assert.Equal(unlocked ? "" : "Complete LEVEL 5 in Level Mode to unlock.", TipText());
        // Only the refused tap plays the invalid sound.
        Assert.Equal(!unlocked, AudioManager.m_Instance.mSounds.Any(sound => sound.clip.name == "invalid" && sound.isPlaying));
        Wait(2f);
        Assert.Equal(unlocked, IsOpen("UGUI_GameRun"));
    }

    [Fact]
    public void EndlessRunScoresPlatformsAndCherries()
    {
        StartEndless();
        Assert.Equal(StageManager.ModeType.EndlesMode, Stage.mCurModeType);
        Assert.Equal("0", TextAt("UGUI_GameRun(Clone)/Score"));

        GameObject first = LandOnPlatform(0);
        // The first platform is landed on twice, yet five platforms still score 5, so a repeated
        // landing on the same platform does not add a point.
        Main.HeroObj.SendMessage("OnCollisionEnter2D", new Collision2D(first));
        for (int i = 1; i < 5; i++)
        {
            LandOnPlatform(i);
        }
        Assert.Equal("5", TextAt("UGUI_GameRun(Clone)/Score"));
        Assert.True(Stage.endlessIndex > 0);
        // The run must have generated platforms more than 5 units ahead of the hero.
        Assert.True(Stage.mEndlessNodeList.Select(n => n.xPos).Max() > Main.HeroObj.transform.position.x + 5);

        // The last active cherry on the node list is eaten, taking the count from 0 to 1.
        GameObject cherry = Stage.mEndlessNodeList.Select(n => n.cherry).Last(c => c.activeSelf);
        cherry.SendMessage("OnCollisionEnter2D", new Collision2D(Main.HeroObj));
        Assert.False(cherry.activeSelf);
        Assert.Equal(1, Data.GetCherryNum());
        Assert.Equal("1", TextAt("UGUI_GameRun(Clone)/cherryIcon/cherryNum"));
    }

    // A fall offers the relive when the video is ready and 2 platforms are scored; else the result shows.
    [Theory]
    [InlineData(2, 1, "UGUI_Relive")]
    [InlineData(1, 1, "UGUI_NewClear")]
    [InlineData(2, 0, "UGUI_NewClear")]
    public void EndlessFallOffersReliveOrResult(int platforms, int videoReady, string panel)
    {
        StartEndless();
        // The value returned for the video check decides whether a video is ready: 1 means ready
        // and 0 means not.
        AndroidJavaClass.Override = (method, args) => method == "ifSucFetchIncentivizedVideo" ? (object)videoReady : null;
        for (int i = 0; i < platforms; i++)
        {
            LandOnPlatform(i);
        }
        Fall();
        // A fall hides the hero whichever panel follows.
        Assert.False(Main.HeroObj.activeSelf);
        Assert.True(IsOpen(panel), Screen());
    }

    [Fact]
    public void EndlessRelivedByVideoGoesOnFromTheLastPlatform()
    {
        StartEndless();
        LandOnPlatform(0);
        LandOnPlatform(1);
        float landed = Main.HeroObj.transform.position.x;
        Fall();
        // The yes button is tapped only once it is shown and the relive panel is no longer locked.
        WaitFor(() => Host.FindActive("board/yes") != null && !UI<UGUI_Relive>("UGUI_Relive").CheckIsLock(), 3f);
        Tap("board/yes");
        Wait(1.5f);
        Assert.True(Main.IsGameStart);
        // The hero restarts within 0.1 of where it last landed, and the score of 2 is kept.
        Assert.Equal(landed, Main.HeroObj.transform.position.x, 1);
        Assert.Equal("2", TextAt("UGUI_GameRun(Clone)/Score"));
    }

    [Fact]
    public void EndlessResultShowsBestScoreAndFinishedMissions()
    {
        StartEndless();
        for (int i = 0; i < 5; i++)
        {
            LandOnPlatform(i);
        }
        Fall();
        // Declining the relive with no/click leads to the result panel.
        WaitFor(() => Host.FindActive("board/no/click") != null, 4f);
        Tap("board/no/click");
        Wait(2.5f);

        Assert.True(IsOpen("UGUI_NewClear"), Screen());
        Assert.Equal("5", TextAt("count/curScore"));
        Assert.Equal("5", TextAt("count/bestScore"));
        // The result marks 5 as a new best, stores it as the endless mode score, and opens the
        // finished-missions panel too.
        Assert.NotNull(Host.FindActive("UGUI_NewClear(Clone)/count/new"));
        Assert.Equal(5, Data.GetModeScore(StageManager.ModeType.EndlesMode));
        Assert.True(IsOpen("UGUI_MissionClear"), Screen());
    }

    [Fact]
    public void HurdleRunJumpsByVoiceAndEndsOnATrap()
    {
        StartFromModeMenu(2);
        Assert.Equal(StageManager.ModeType.HurdleMode, Stage.mCurModeType);
        // The hurdle hero moves forward without any voice, more than 2 units in one second.
        Assert.True(Hero.IsState(HeroStateBase.StateType.HurdleMove));
        float x = Main.HeroObj.transform.position.x;
        Wait(1f);
        Assert.True(Main.HeroObj.transform.position.x > x + 2f);
        // The HUD score in this mode is the stage's distance, and it is no longer 0 after a second
        // of running.
        Assert.Equal(Stage.GetDistance().ToString(), TextAt("UGUI_GameRun(Clone)/Score"));
        Assert.NotEqual("0", TextAt("UGUI_GameRun(Clone)/Score"));

        // A loud voice lifts the hero above its default height into the air state.
        Mic(0.2f);
        Wait(0.2f);
        Assert.True(Hero.IsState(HeroStateBase.StateType.HurdleAir));
        Assert.True(Main.HeroObj.transform.position.y > Stage.HeroDefaultPos.y);
        Mic(0);
        // Silence plus a hit on the ground returns the hero to moving, while a hit on a trap kills
        // it.
        Hit(Main.HeroObj, "Ground");
        Assert.True(Hero.IsState(HeroStateBase.StateType.HurdleMove));

        Hit(Main.HeroObj, "Trap");
        Assert.True(Hero.IsState(HeroStateBase.StateType.Dead));
        WaitFor(() => Host.FindActive("board/no/click") != null, 4f);
        Tap("board/no/click");
        Wait(2.5f);
        Assert.True(IsOpen("UGUI_NewClear"), Screen());
        Assert.Equal(StageManager.ModeType.HurdleMode, UI<UGUI_NewClear>("UGUI_NewClear").curModeType);
        // The hurdle result shows the stage's mode score.
        Assert.Equal(Stage.modeGetScore.ToString(), TextAt("count/curScore"));
    }

    [Fact]
    public void MarathonRunsByVoiceAndItsResultLeadsBackToTheModeMenu()
    {
        StartFromModeMenu(3);
        Assert.Equal(StageManager.ModeType.MarathonMode, Stage.mCurModeType);
        // Marathon shows its speed slider instead of the usual HUD slider.
        Assert.NotNull(Host.FindActive("UGUI_GameRun(Clone)/marathon/speedSlider"));
        Assert.Null(Host.FindActive("UGUI_GameRun(Clone)/Slider"));

        Mic(0.1f);
        Wait(1f);
        Assert.True(Hero.IsState(HeroStateBase.StateType.MaraMove));
        Assert.True(Main.HeroObj.transform.position.x > Stage.HeroDefaultPos.x + 1f);

        Mic(0);
        // After 2.5 s of silence the run fails and the marathon result panel opens.
        Wait(2.5f);
        Assert.True(Hero.IsState(HeroStateBase.StateType.Fail));
        Assert.True(IsOpen("UGUI_ClearEndless"), Screen());
        // The stored score is the distance from the start times ten, truncated; for example, 1.25
        // units gives 12.
        int run = (int)((Main.HeroObj.transform.localPosition.x - Stage.HeroDefaultPos.x) * 10);
        Assert.True(run > 0);
        Assert.Equal(run, Data.GetModeScore(StageManager.ModeType.MarathonMode));
        // Home from the marathon result goes to the mode menu, closes the run and removes the
        // marathon root.
        Tap("UGUI_ClearEndless(Clone)/home");
        Wait(2f);
        Assert.True(IsOpen("UGUI_Main"));
        Assert.False(IsOpen("UGUI_GameRun"));
        Assert.Null(Stage.marathonRoot);
    }

    // The speed bar follows the voice from -5 dB (empty) to 5 dB (full).
    [Theory]
    [InlineData(0.0708f, 0.2f)]
    [InlineData(0.2f, 1f)]
    public void MarathonSpeedBarFollowsTheVoice(float rms, float bar)
    {
        StartFromModeMenu(3);
        Mic(rms);
        Wait(0.5f);
        // The slider value must match the expected fill to one decimal place.
        Assert.Equal(bar, Host.FindActive("marathon/speedSlider").GetComponent<Slider>().value, 1);
    }

    [Fact]
    public void MarathonContinueRunsAgain()
    {
        StartFromModeMenu(3);
        Mic(0.1f);
        Wait(1f);
        Mic(0);
        Wait(2.5f);
        Tap("UGUI_ClearEndless(Clone)/continue");
        Wait(2f);
        Assert.True(IsOpen("UGUI_GameRun"));
        // Continue puts the hero back at its default x to three decimals and accepts voice again.
        Assert.Equal(Stage.HeroDefaultPos.x, Main.HeroObj.transform.position.x, 3);
        Mic(0.1f);
        Wait(0.5f);
        Assert.True(Hero.IsState(HeroStateBase.StateType.MaraMove));
    }

    [Fact]
    public void PauseContinueRetryHomeRound()
    {
        Home();
        StartLevel(1);
        Stage.totalDis = 10f;
        Tap("Pause/click");
        Wait(1.5f);
        Assert.True(IsOpen("UGUI_Pause"));
        // A voice while paused must not move the hero.
        Mic(0.05f);
        Wait(0.5f);
        Assert.Equal(Main.originalPos.x, Main.HeroObj.transform.position.x, 3);

        // The voice of 0.05 is still fed, so after continue the hero moves more than 1 unit.
        Tap("UGUI_Pause(Clone)/continue");
        Wait(1.5f);
        Assert.False(IsOpen("UGUI_Pause"));
        Assert.True(Main.HeroObj.transform.position.x > Main.originalPos.x + 1f);

        Tap("Pause/click");
        Wait(1.5f);
        Tap("UGUI_Pause(Clone)/retry");
        // Silence is fed before the retry settles, so the hero stays at the start and progress
        // reads 0%.
        Mic(0);
        Wait(1.5f);
        Assert.Equal(Main.originalPos.x, Main.HeroObj.transform.position.x, 3);
        Assert.Equal("0%", TextAt("UGUI_GameRun(Clone)/rate"));
        Assert.True(Main.IsGameStart);

        Tap("Pause/click");
        Wait(1.5f);
        Tap("UGUI_Pause(Clone)/home");
        Wait(2f);
        Assert.True(IsOpen("UGUI_NewMain"));
        Assert.False(IsOpen("UGUI_GameRun"));
        // Home clears the stage root and leaves the main screen unlocked.
        Assert.Null(Stage.StageRoot);
        Assert.False(UI<UGUI_NewMain>("UGUI_NewMain").CheckIsLock());
    }

    // A pause takes the hero's body away; the endless run's retry, or an endless start after the pause's
    // home, runs with a body again.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EndlessRunsAgainAfterAPause(bool endlessRetry)
    {
        StartEndless();
        Mic(0.05f);
        Wait(1f);
        Mic(0);
        Tap("Pause/click");
        Wait(1.5f);
        // While paused the hero has no Rigidbody2D.
        Assert.Null(Main.HeroObj.GetComponent<Rigidbody2D>());
        Tap(endlessRetry ? "UGUI_Pause(Clone)/retry" : "UGUI_Pause(Clone)/home");
        Wait(2f);
        if (!endlessRetry)
        {
            Tap("btnBoard/stage");
            Wait(2f);
        }
        // Either way the hero is back at its default x with score 0, walks on a quiet voice and
        // can fall to the result again.
        Assert.Equal(Stage.HeroDefaultPos.x, Main.HeroObj.transform.localPosition.x, 3);
        Assert.Equal("0", TextAt("UGUI_GameRun(Clone)/Score"));
        Mic(0.05f);
        Wait(0.5f);
        Assert.True(Hero.IsState(HeroStateBase.StateType.Move));
        Fall();
        Assert.True(IsOpen("UGUI_NewClear"), Screen());
    }

    // Losing focus pauses a running game, not the main screen, and not the camera permission dialog.
    [Theory]
    [InlineData(true, false, true)]
    [InlineData(true, true, false)]
    [InlineData(false, false, false)]
    public void FocusLossPausesARunningGame(bool playing, bool askingCamera, bool paused)
    {
        Home();
        if (playing)
        {
            StartLevel(1);
        }
        // isJumpPause stands for the camera permission dialog being shown, which must keep the
        // game from pausing.
        Main.isJumpPause = askingCamera;
        Host.Execute("focus off", TextWriter.Null);
        Wait(1.5f);
        Assert.Equal(paused, IsOpen("UGUI_Pause"));
        // A running game stops when it pauses, and the flag is cleared in every case.
        Assert.Equal(playing && !paused, Main.IsGameStart);
        Assert.False(Main.isJumpPause);
    }

    // Dragging the sensitivity slider moves the voice thresholds: a high setting jumps on a moderate
    // voice, zero ignores any voice.
    [Theory]
    [InlineData("0.8", 0.05f, HeroStateBase.StateType.Air)]
    [InlineData("0", 0.2f, HeroStateBase.StateType.Idle)]
    public void SensitivitySliderChangesTheVoiceResponse(string value, float rms, HeroStateBase.StateType state)
    {
        Home();
        StartLevel(1);
        Stage.totalDis = 100f;
        // The slide command sets the HUD slider, and the game's audio rate follows the value
        // parsed with the invariant culture.
        Host.Execute("slide UGUI_GameRun(Clone)/Slider " + value, TextWriter.Null);
        Assert.Equal(float.Parse(value, System.Globalization.CultureInfo.InvariantCulture), Game.AudioRate);
        Mic(rms);
        Wait(0.3f);
        // At 0.8, a moderate voice of 0.05 makes the hero jump; at 0, even a loud 0.2 leaves the
        // hero idle.
        Assert.True(Hero.IsState(state), Screen());
    }

    [Fact]
    public void CameraPreviewShowsOnTheHudAndHidesWhilePaused()
    {
        Home();
        StartLevel(1);
        Tap("ctrlCameraOn/click");
        Wait(0.5f);
        RawImage image = Host.FindActive("UGUI_GameRun(Clone)/cameraImage").GetComponent<RawImage>();
        // The HUD camera image plays a webcam texture, and the camera-on control hides while it
        // runs.
        Assert.True(((WebCamTexture)image.texture).isPlaying);
        Assert.Null(Host.FindActive("ctrlCameraOn"));

        Tap("Pause/click");
        Wait(1.5f);
        // Pausing hides the preview and continuing shows it again.
        Assert.False(image.gameObject.activeSelf);
        Tap("UGUI_Pause(Clone)/continue");
        Wait(1.5f);
        Assert.True(image.gameObject.activeSelf);

        // Camera off hides the image, stops the texture and brings back the camera-on control.
        Tap("ctrlCameraOff/click");
        Assert.False(image.gameObject.activeSelf);
        Assert.False(((WebCamTexture)image.texture).isPlaying);
        Assert.NotNull(Host.FindActive("ctrlCameraOn"));
    }

    [Fact]
    public void CameraWithoutPermissionAsksAndTellsWhy()
    {
        int asked = 0;
        AndroidJavaClass.Override = (method, args) =>
        {
            if (method == "requestCamera")
            {
                asked++;
            }
            // Permission is reported as not granted, and each request for the camera is counted.
            return method == "isPermissionCameraGranted" ? (object)0 : null;
        };
        Home();
        StartLevel(1);
        Tap("ctrlCameraOn/click");
        Wait(0.5f);
        Assert.Equal(1, asked);
        // The permission request sets isJumpPause, a tip explains why the camera is needed, and no
        // preview is shown.
        Assert.True(Main.isJumpPause);
        Assert.StartsWith("This feature requires access to the camera", TipText());
        Assert.Null(Host.FindActive("UGUI_GameRun(Clone)/cameraImage"));
        Assert.NotNull(Host.FindActive("ctrlCameraOn"));
    }
}
