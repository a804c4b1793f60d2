/*
 * Drives the level scene (scene 2) through timed waits, joystick axes, button clicks and physics
 * contacts, then checks the fork, forklift, rewinds, timer, panels, prefs and exact analytics or
 * store log lines. Each test opens the scene through OpenLevel, which resets prefs and sets the
 * mode before any time passes. Singletons such as levelManager.lvlManager, forkOperations.Static
 * and GameControllerParking.rewind are read after each open, so a reopened level is checked
 * through the instances it created. A test may reopen the level, which resets prefs, to check a
 * second case.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Opens scene 2 with the given prefs and sets currentMode before the first 0.1 s wait. In the
    /// analytics lines, mode 1 is named regular and mode 2 classic.
    /// </summary>
    void OpenLevel(int mode, params (string key, int value)[] prefs)
    {
        Open(2, prefs);
        PlayerPrefs.SetInt("currentMode", mode);
        Do("wait 0.1");
    }

    static levelManager Manager => levelManager.lvlManager;
    /// <summary>
    /// The fork's local y, the height that the lift tests trace step by step.
    /// </summary>
    static float ForkHeight => forkOperations.Static.fork.localPosition.y;
    static string Text(string name) => Get<Text>(name).text;

    [Fact]
    public void LevelStartsWithItsObjectiveControlsAndRewinds()
    {
        // LevelsPlayed counts from zero: 2 opens Level3 and logs regular3_start. Controls 1 gives
        // controller 2, the steering wheel.
        OpenLevel(1, ("LevelsPlayed", 2), ("Controls", 1));
        Do("wait 1.1");
        // The current level is active, the next one is kept inactive, and Level1 is removed from
        // the scene entirely.
        Assert.True(Shown("Level3") && !Find("Level4").activeSelf && !Exists("Level1"));
        Assert.Equal("Deliver The Package", Text("objText"));
        Assert.Equal(2, Get<RCC_MobileButtons>("RCC_MobileButtons").controller);
        Assert.Equal(1, Logged("Analytics regular3_start"));
        // Mode 1 allows three rewinds.
        Assert.Equal(3, GameControllerParking.rewind.RewindCountLimit);
        Assert.True(Shown("FirstTimeControlPanel"));
        // The first-time controls panel shows at start and is gone after a further 8 s.
        Do("wait 8");
        Assert.False(Shown("FirstTimeControlPanel"));

        // Reopening resets prefs, and LanguageType 1 switches the level's texts to Chinese.
        OpenLevel(1, ("LanguageType", 1));
        Assert.Equal("交付 该 包", Text("objText"));
        Assert.Equal("重新开始", Text("restartTxt"));
    }

    [Fact]
    public void RewindLimitFollowsTheModeAndThePurchase()
    {
        OpenLevel(2);
        Do("wait 1.1");
        Assert.Equal(1, GameControllerParking.rewind.RewindCountLimit);
        // Mode 2 allows one rewind, while the saved unlimited-rewind purchase raises mode 3's
        // limit to 100.
        OpenLevel(3, ("buyunlimitedrewindsDB", 1));
        Do("wait 1.1");
        Assert.Equal(100, GameControllerParking.rewind.RewindCountLimit);
    }

    [Fact]
    public void JoystickButtonsAndGroundMoveOrStopTheFork()
    {
        OpenLevel(2);
        forkOperations fork = forkOperations.Static;
        // Holding the joystick up for 0.5 s gives the starting height -0.048 plus 25 rises of
        // 0.02. The controls text reads 上 and the fork sound plays while the fork moves.
        Do("axis Vertical 1", "wait 0.5");
        Assert.Equal(-0.048f + 25 * 0.02f, ForkHeight, 3);
        Assert.Equal("上", fork.controlsText.text);
        Assert.True(fork.forkSound.isPlaying);
        // Releasing the joystick stops the fork sound.
        Do("axis Vertical 0", "wait 0.1");
        Assert.False(fork.forkSound.isPlaying);

        // a level worked by the buttons alone, without the on-screen joystick
        fork.joystick = null;
        // Holding the down button for 0.2 s lowers the fork by 10 steps of 0.02, and releasing it
        // holds that height.
        float height = ForkHeight;
        Do("click downPressedDown", "wait 0.2");
        Assert.Equal(height - 10 * 0.02f, ForkHeight, 3);
        Assert.Equal("下", fork.controlsText.text);
        Do("click downPressedUp", "wait 0.2");
        Assert.Equal(height - 10 * 0.02f, ForkHeight, 3);

        height = ForkHeight;
        // A ground contact of strength 0.1 blocks lifting, so 0.5 s on the up button leaves the
        // height unchanged. By 1.1 s after the hit, forkCanMove is true again.
        Do("hit Fork Ground 0.1", "click upPressedDown", "wait 0.5");
        Assert.Equal(height, ForkHeight);
        Do("wait 0.6");
        Assert.True(fork.forkCanMove);
        // Leaving the ground right after a hit also leaves the fork free to move.
        Do("hit Fork Ground 0.1", "part Fork Ground");
        Assert.True(fork.forkCanMove);
    }

    [Fact]
    public void ForkAndArmsStopAtTheirLimits()
    {
        OpenLevel(2);
        forkOperations fork = forkOperations.Static;
        // Three seconds of lift can overshoot max by at most one upDownRate step, so the check
        // allows the range from max to max plus upDownRate. The descent mirrors this at min.
        Do("axis Vertical 1", "wait 3");
        Assert.InRange(ForkHeight, fork.max, fork.max + fork.upDownRate);
        Do("axis Vertical -1", "wait 3");
        Assert.InRange(ForkHeight, fork.min - fork.upDownRate, fork.min);
        // Horizontal drives the arm counter x, which is held at 40 to the right and -10 to the
        // left. Each unit moves an arm 0.00008 along z, so 40 gives 0.0032 on the right arm and
        // -10 gives 0.0008 on the left arm.
        Do("axis Vertical 0", "axis Horizontal 1", "wait 2");
        Assert.Equal(40, fork.x);
        Assert.Equal(40 * 0.00008f, fork.forkRightArm.localPosition.z, 5);
        Do("axis Horizontal -1", "wait 2");
        Assert.Equal(-10, fork.x);
        Assert.Equal(10 * 0.00008f, fork.forkLeftArm.localPosition.z, 5);
    }

    [Fact]
    public void TutorialLevelsSetUpTheFork()
    {
        // With no LevelsPlayed, the first level sets lvlNumber 1 and keeps controllerBtn hidden.
        OpenLevel(1);
        Assert.Equal(1, forkOperations.lvlNumber);
        Assert.False(Find("controllerBtn").activeSelf);

        // The second level (LevelsPlayed 1) starts the fork raised at 1.2 and switches to camera 1
        // (View2) within 2 s. It shows a hand pointing down until the fork is lowered, then
        // controllerBtn and raceBtnHelp appear.
        OpenLevel(1, ("LevelsPlayed", 1));
        Assert.Equal(1.2f, ForkHeight);
        Do("wait 2");
        Assert.Equal(1, cameraAdjuster.Static.camNumber);
        Assert.True(Shown("View2") && Shown("handDown"));
        Do("axis Vertical -1", "wait 2.5");
        Assert.False(Shown("handDown"));
        Assert.True(Shown("controllerBtn") && Shown("raceBtnHelp"));

        // LevelsPlayed 3 gives lvlNumber 4, with the help button shown and the fork already low at
        // -0.963.
        OpenLevel(1, ("LevelsPlayed", 3));
        Assert.Equal(4, forkOperations.lvlNumber);
        Assert.True(Shown("raceBtnHelp"));
        Assert.Equal(-0.963f, ForkHeight, 3);
    }

    [Fact]
    public void ForksInThePalletShowItsArrowCameraAndSquareIt()
    {
        OpenLevel(2, ("AutoControl", 1));
        // Entering and staying in the forklift's Front zone shows only the front arrow and turns
        // on the fork camera.
        Do("enter Forklift Front", "stay Forklift Front");
        Assert.True(Shown("FrontArrow") && !Shown("BackArrow"));
        Assert.True(Shown("forkCamera"));
        // Lifting while still in the zone marks the pallet lifted and turns the fork camera off.
        Do("axis Vertical 1", "wait 0.5", "stay Forklift Front");
        Assert.True(palletController.isLifted);
        Assert.False(Shown("forkCamera"));
        Do("exit Forklift Front");
        Assert.False(Shown("FrontArrow"));
        // With AutoControl 1, the fork touching the pallet squares its rotation to identity. With
        // manual alignment in AutoAndManualSwitchThePalletAlignment, it stays unsquared.
        Do("enter Fork Pallet");
        Assert.Equal(Quaternion.identity, Find("Pallet").transform.rotation);
    }

    [Fact]
    public void HardHitsTakeARewindThenFailTheLevel()
    {
        OpenLevel(2);
        // Waits 1.4 s before moving the forklift to z 8, so the rewind can be seen taking it back
        // to the origin.
        Do("wait 1.4");
        Transform forklift = Find("Forklift").transform;
        forklift.position = new Vector3(0, 0, 8);
        // Wall hits of 1 and 2.5 and a pallet hit of 5 use no rewind, while a wall hit of 3 does.
        // So, for walls, the threshold lies above 2.5.
        Do("wait 0.1", "hit Forklift Wall 1", "hit Forklift Pallet 5", "hit Forklift Wall 2.5");
        Assert.Equal(0, GameControllerParking.rewind.rewindsUsed);
        Assert.False(Shown("hitEffect"));
        // The rewind returns the forklift to the origin and places hitEffect where the hit
        // happened, at z 8.
        Do("hit Forklift Wall 3");
        Assert.Equal(1, GameControllerParking.rewind.rewindsUsed);
        Assert.Equal(Vector3.zero, forklift.position);
        Assert.True(Shown("hitEffect"));
        Assert.Equal(8, Find("hitEffect").transform.position.z);
        Assert.False(levelManager.islevelFailed);
        // Mode 2's single rewind is already used, so the next hard hit fails the level.
        Do("hit Forklift Wall 3");
        Assert.True(levelManager.islevelFailed);
        Assert.Equal("Level Failed", Text("panelDescriptionTxt"));
    }

    [Fact]
    public void WatchedRewindVideoGrantsAnotherRewind()
    {
        OpenLevel(2);
        // This first hard hit uses mode 2's only rewind.
        Do("wait 1.1", "hit Forklift Wall 3");
        // WhichForAd 2 with RewardWacthed 1 is the answer for a watched rewind video. After 0.1 s,
        // the next hard hit is rewound too, making two, instead of failing the level.
        PlayerPrefs.SetInt("WhichForAd", 2);
        PlayerPrefs.SetInt("RewardWacthed", 1);
        Do("wait 0.1", "hit Forklift Wall 3");
        Assert.Equal(2, GameControllerParking.rewind.rewindsUsed);
        Assert.False(levelManager.islevelFailed);
    }

    [Fact]
    public void TheForkliftOpensOnlyItsWarehouseDoor()
    {
        OpenLevel(2);
        // Neither the pallet in Warehouse1 nor the forklift in Warehouse2 opens a door.
        // Warehouse2's door keeps z scale 1 and both arrows stay shown.
        Do("wait 3", "enter Pallet Warehouse1", "enter Forklift Warehouse2", "wait 2");
        Assert.Equal(1f, Find("Warehouse2Door").transform.localScale.z);
        Assert.True(Shown("Warehouse2Arrow") && Shown("Warehouse1Arrow"));
        // The forklift in Warehouse1 hides that arrow and shrinks the door's z scale from 1 to
        // about 0.5 after 1 s and to 0 after 2 s. Then Warehouse1 is removed.
        Do("enter Forklift Warehouse1");
        Assert.False(Shown("Warehouse1Arrow"));
        Do("wait 1");
        Assert.InRange(Find("Warehouse1Door").transform.localScale.z, 0.4f, 0.6f);
        Do("wait 1");
        Assert.Equal(0f, Find("Warehouse1Door").transform.localScale.z, 3);
        Assert.False(Exists("Warehouse1"));
    }

    [Fact]
    public void PalletSetDownInTheDropZoneCompletesTheLevel()
    {
        OpenLevel(1);
        // While the pallet is still raised, staying in DropZone does not complete the level. After
        // 1 s of lowering, two stays complete it.
        Do("axis Vertical 1", "wait 0.5", "stay Pallet DropZone");
        Assert.False(levelManager.islevelCompleted);
        Do("axis Vertical -1", "wait 1", "stay Pallet DropZone", "stay Pallet DropZone");
        Assert.Equal("Nice Job", Text("objText"));
        Assert.Equal("Level Completed", Text("panelDescriptionTxt"));
        Assert.True(Shown("nextButton"));
        // Clearing the first regular level records 1 completed and logs the overall clear event
        // once.
        Assert.Equal(1, PlayerPrefs.GetInt("regularLevelsCompleted"));
        Assert.Equal(1, Logged("Analytics regular1_clear_overall"));
    }

    [Fact]
    public void LevelCompleteUnlocksTheNextModeAndKeepsProgress()
    {
        // Clearing regular level 10 (LevelsPlayed 9) records 10 and unlocks classic with 1
        // completed.
        OpenLevel(1, ("LevelsPlayed", 9));
        Do("click levelcomplete");
        Assert.Equal(10, PlayerPrefs.GetInt("regularLevelsCompleted"));
        Assert.Equal(1, PlayerPrefs.GetInt("classicLevelsCompleted"));

        // Clearing classic level 20 records 20 and unlocks challanging with 1.
        OpenLevel(2, ("LevelsPlayed", 19));
        Do("click levelcomplete");
        Assert.Equal(20, PlayerPrefs.GetInt("classicLevelsCompleted"));
        Assert.Equal(1, PlayerPrefs.GetInt("challangingLevelsCompleted"));

        // Clearing level 3 leaves a higher saved count of 5 unchanged and unlocks nothing.
        OpenLevel(1, ("LevelsPlayed", 2), ("regularLevelsCompleted", 5));
        Do("click levelcomplete");
        Assert.Equal(5, PlayerPrefs.GetInt("regularLevelsCompleted"));
        Assert.Equal(0, PlayerPrefs.GetInt("classicLevelsCompleted"));
    }

    [Fact]
    public void FirstAttemptEventsAreLoggedOnce()
    {
        OpenLevel(1);
        // Two fails, each followed by a restart, then a clear. The first-attempt fail is logged
        // once and the overall fail twice. No first-attempt clear is logged because earlier
        // attempts failed.
        Do("click levelFailed", "click restartLevel", "wait 0.1", "click levelFailed", "click restartLevel", "wait 0.1", "click levelcomplete");
        Assert.Equal(1, Logged("Analytics regular1_fail_1stAttempt"));
        Assert.Equal(2, Logged("Analytics regular1_fail_overall"));
        Assert.Equal(0, Logged("Analytics regular1_clear_1stAttempt"));
        Assert.Equal(1, Logged("Analytics regular1_clear_overall"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestoresIt()
    {
        OpenLevel(1);
        // The pause panel shows at once, and time is stopped by 0.8 s.
        Do("click pauseGame");
        Assert.Equal("Game Paused", Text("panelDescriptionTxt"));
        Assert.True(Shown("resumeButton"));
        Do("wait 0.8");
        Assert.Equal(0f, Time.timeScale);
        // Resuming restores timeScale and volume to 1 and hides the panel and background within
        // 0.6 s.
        Do("click resumeGame", "wait 0.6");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("resumeButton") || Shown("backgroundImg"));
        Assert.Equal(1f, AudioListener.volume);
        // resumed before the pause's freeze, paused again before the resume's clean-up
        Do("click pauseGame", "wait 0.3", "click resumeGame", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("backgroundImg"));
        // Ends paused: after 1 s, the background and resume button are still shown and the volume
        // is 0.
        Do("click pauseGame", "wait 0.1", "click resumeGame", "wait 0.2", "click pauseGame", "wait 1");
        Assert.True(Shown("backgroundImg") && Shown("resumeButton"));
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void LevelFailedShowsItsPanelAndLogs()
    {
        OpenLevel(2);
        // Failing shows the panel with restart and menu buttons and logs the classic (mode 2)
        // first-attempt event. Time stops by 2.1 s.
        Do("click levelFailed");
        Assert.Equal("Level Failed", Text("panelDescriptionTxt"));
        Assert.True(Shown("controlPanel") && Shown("restartButton") && Shown("menuButton"));
        Assert.Equal(1, Logged("Analytics classic1_fail_1stAttempt"));
        Do("wait 2.1");
        Assert.Equal(0f, Time.timeScale);

        // The ad-error failure shows adNotAvailableText instead of controlPanel, and the
        // description still reads Level Failed.
        OpenLevel(2, ("AutoControl", 1));
        Do("click levelFailedWithAdError");
        Assert.True(Shown("adNotAvailableText"));
        Assert.False(Shown("controlPanel"));
        Assert.Equal("Level Failed", Text("panelDescriptionTxt"));
    }

    [Fact]
    public void RestartNextLevelAndMainMenuLoadTheirScenes()
    {
        OpenLevel(1, ("LevelsPlayed", 4));
        // The first manager is kept so the restart can be seen to build a new one. LevelsPlayed 4
        // is logged as regular5.
        levelManager first = Manager;
        Do("click restartLevel", "wait 0.1");
        Assert.NotSame(first, Manager);
        Assert.Equal(1, Logged("Analytics regular5_restart"));
        // Next level raises LevelsPlayed to 5, opens Level6 and logs regular6_click.
        Do("click loadNextLevel", "wait 0.1");
        Assert.Equal(5, PlayerPrefs.GetInt("LevelsPlayed"));
        Assert.Equal(1, Logged("Analytics regular6_click"));
        Assert.True(Shown("Level6"));
        Do("click loadMainMenu", "wait 0.1");
        Assert.NotNull(Object.FindObjectOfType<mainMenu>());
    }

    [Fact]
    public void NextLevelWrapsAfterFifty()
    {
        // Next level from 49 saves 50. The next click, from 50, wraps to 0, and the pref is set at
        // once with no wait.
        OpenLevel(1, ("LevelsPlayed", 49));
        Do("click loadNextLevel", "wait 0.1");
        Assert.Equal(50, PlayerPrefs.GetInt("LevelsPlayed"));
        Do("click loadNextLevel");
        Assert.Equal(0, PlayerPrefs.GetInt("LevelsPlayed"));
    }

    [Fact]
    public void TimerRunsOutAndOffersAVideo()
    {
        OpenLevel(2);
        // useTime 31.5 leaves about 30.3 s after 1.2 s, shown as " 00:30" with a leading space and
        // in red.
        Do("click useTime 31.5", "wait 1.2");
        Assert.Equal(" 00:30", Text("timerTxt"));
        Assert.Equal(Color.red, Get<Text>("timerTxt").color);
        // When the timer runs out, time stops and the video dialogue is offered. Declining fails
        // the level.
        Do("wait 30.5");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("timerAdDialogue"));
        Do("click TimerVideoNo");
        Assert.Equal("Level Failed", Text("panelDescriptionTxt"));

        OpenLevel(2);
        // Accepting asks for a reward video. The ads component has none and answers RewardWacthed
        // 2, so the level fails with adNotAvailableText.
        Do("click useTime 1", "wait 1.2", "click TimerVideoYes", "wait 0.1");
        Assert.Equal(1, Logged("Ads: no reward video to show"));
        Assert.True(Shown("adNotAvailableText"));
        Assert.True(levelManager.islevelFailed);
    }

    [Fact]
    public void TimerOffersVideosUpToItsLimitThenFails()
    {
        OpenLevel(2);
        // timerAdLimit 1 allows a single timer video.
        Manager.timerAdLimit = 1;
        Do("click useTime 0.5", "wait 0.6");
        Assert.True(Shown("timerAdDialogue"));
        // WhichForAd 1 with RewardWacthed 1 is the answer for a watched timer video. Time resumes
        // and the timer is refilled to just under 30 s.
        PlayerPrefs.SetInt("WhichForAd", 1);
        PlayerPrefs.SetInt("RewardWacthed", 1);
        Do("wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.InRange(Manager.CarBustedtimer, 29.8f, 30f);
        // When the timer runs out again, the offer count reaches 2, past the limit of 1, and the
        // level fails.
        Do("wait 30");
        Assert.Equal(2, Manager.timerAdCount);
        Assert.True(levelManager.islevelFailed);
    }

    [Fact]
    public void ControlsSwitchTheCarController()
    {
        OpenLevel(2);
        RCC_MobileButtons controls = Get<RCC_MobileButtons>("RCC_MobileButtons");
        // steeringControlClicked toggles between controller 2 (sprite steeringControl2) and
        // controller 0.
        Do("click steeringControlClicked");
        Assert.Equal(2, controls.controller);
        Assert.Equal("steeringControl2", Get<Image>("steeringControl").sprite.name);
        Do("click steeringControlClicked");
        Assert.Equal(0, controls.controller);
        // Choosing steering on the first-time panel selects controller 2 and saves Controls 1. The
        // button choice switches back to controller 0.
        Do("click firsttime_steeringCtrl", "wait 9");
        Assert.Equal(2, controls.controller);
        Assert.Equal(1, PlayerPrefs.GetInt("Controls"));
        Do("click firsttime_ButtonCtrl");
        Assert.Equal(0, controls.controller);
    }

    [Fact]
    public void AutoAndManualSwitchThePalletAlignment()
    {
        OpenLevel(2);
        paletPOs pallet = Get<paletPOs>("Pallet");
        // Auto sets autoAlign, saves AutoControl 1 and tints BtnAuto yellow.
        Do("click AutoControls_Click");
        Assert.True(pallet.autoAlign);
        Assert.Equal(1, PlayerPrefs.GetInt("AutoControl"));
        Assert.Equal(Color.yellow, Get<Image>("BtnAuto").color);
        // Manual leaves the pallet unsquared when the fork enters it, turns BtnAuto grey and keeps
        // controlPanel hidden.
        Do("click ManualControls_Click", "enter Fork Pallet");
        Assert.False(pallet.autoAlign);
        Assert.NotEqual(Quaternion.identity, pallet.transform.rotation);
        Assert.Equal(Color.grey, Get<Image>("BtnAuto").color);
        Assert.False(Shown("controlPanel"));
    }

    [Fact]
    public void LevelStorePackagesStayUnpaid()
    {
        OpenLevel(2);
        // Each package purchase logs one unpaid line and sets neither package pref.
        Do("click package1_click", "click package2_click");
        Assert.Equal(1, Logged("Store: package 1 not paid"));
        Assert.Equal(1, Logged("Store: package 2 not paid"));
        Assert.Equal(0, PlayerPrefs.GetInt("package1DB") + PlayerPrefs.GetInt("package2DB"));
    }

    [Fact]
    public void RateUsOpensTheStorePageOnlyWhenOnline()
    {
        OpenLevel(2);
        Find("RateUs_Panel").SetActive(true);
        // When offline, Rate_Us only closes the panel: no page opens and RateUs_Counter stays 0.
        Do("online 0", "click Rate_Us");
        Assert.False(Shown("RateUs_Panel"));
        Assert.Equal(0, PlayerPrefs.GetInt("RateUs_Counter"));
        Find("RateUs_Panel").SetActive(true);
        // When online, Rate_Us opens the store page once and sets RateUs_Counter to 11.
        Do("online 1", "click Rate_Us");
        Assert.Equal(1, Logged("OpenURL https://play.google.com/store/apps/details?id=com.example.forkliftgame"));
        Assert.Equal(11, PlayerPrefs.GetInt("RateUs_Counter"));
        Find("RateUs_Panel").SetActive(true);
        Do("click LaterRate_Click");
        Assert.False(Shown("RateUs_Panel"));
    }

    [Fact]
    public void ObjectivesAndExtraForkButtons()
    {
        OpenLevel(2);
        Do("click packageDelivered");
        Assert.Equal("Nice Job", Text("objText"));
        // setObjText with 3 gives the "Deliver 1 more" objective.
        Do("click setObjText 3");
        Assert.Equal("Nice Job, Now Deliver 1 more", Text("objText"));
        // The extended fork buttons are shown and hidden together.
        Do("click showExtendedForkButtons");
        Assert.True(Shown("inwardButton") && Shown("expandButton"));
        Do("click hideExtendedForkButtons");
        Assert.False(Shown("inwardButton") || Shown("expandButton"));
    }
}
