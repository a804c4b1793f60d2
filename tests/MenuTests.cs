/*
 * Drives the main menu scene (scene 1) through clicks, selections, sliders and drags, checking
 * panels, sprites, prefs and exact log lines. OpenMenu resets prefs, applies the test's prefs and
 * waits 1 s, so first-run settings are in place before each check. UnlockedButtons measures
 * per-mode unlocks by the active level buttons named 1 to 20. Some tests load the level scene and
 * return, checking that saved settings are applied again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    void OpenMenu(params (string key, int value)[] prefs)
    {
        Open(1, prefs);
        Do("wait 1");
    }

    /// <summary>
    /// Counts active buttons named 1 to 20. A locked level keeps its numbered button inactive and
    /// shows a labelled clone instead, and counts above 20 cannot appear.
    /// </summary>
    static int UnlockedButtons() => Enumerable.Range(1, 20).Count(i => Find(i.ToString()).activeSelf);

    [Fact]
    public void MenuOpensWithFirstRunSettings()
    {
        // With no prefs, the menu saves Sound 0.3 and puts the music slider at 1. It shows the
        // steeringControl1 sprite and manual alignment, locks modes 2 and 3 and opens the main
        // panel.
        OpenMenu();
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Sound"));
        Assert.Equal(1f, Get<Slider>("music").value);
        Assert.Equal("steeringControl1", Get<Image>("steeringControl").sprite.name);
        Assert.True(Get<Image>("ManualImage").enabled);
        Assert.True(Shown("mode2Lock") && Shown("mode3Lock"));
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("modeSelectionPanel"));
    }

    [Fact]
    public void MenuAppliesSavedSettingsLanguageAndNext()
    {
        // Saved Controls, vibration and AutoControl choose their selected images, and both mode
        // locks are hidden. Next 1 opens mode selection directly and is reset to 0.
        Open(1, ("fF", 1), ("Controls", 1), ("vibration", 1), ("AutoControl", 1), ("MODE2", 1), ("challangingLevelsCompleted", 1), ("Next", 1));
        // Open sets English, so Chinese Simplified is set afterwards and before any wait. The menu
        // then shows Chinese text and saves LanguageType 1.
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        Do("wait 1");
        Assert.Equal("steeringControl2", Get<Image>("SteeringImg").sprite.name);
        Assert.Equal("vibration2", Get<Image>("vibrationControl").sprite.name);
        Assert.True(Get<Image>("AutoImage").enabled);
        Assert.False(Shown("mode2Lock") || Shown("mode3Lock"));
        Assert.Equal("玩", Get<Text>("playTxt").text);
        Assert.Equal(1, PlayerPrefs.GetInt("LanguageType"));
        Assert.True(Shown("modeSelectionPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Next"));
    }

    [Fact]
    public void PlayStopsTheBlinkingAndShowsTheModes()
    {
        OpenMenu();
        Image blinking = Get<Image>("playButton_Blinking");
        bool before = blinking.enabled;
        // The blinking play image toggles its enabled state within 0.26 s.
        Do("wait 0.26");
        Assert.NotEqual(before, blinking.enabled);
        // Play saves PlayClick 1 and leaves the image enabled but deactivated. The mode panel
        // appears between 0.3 and 0.6 s later.
        Do("click playClick");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayClick"));
        Assert.True(blinking.enabled);
        Assert.False(blinking.gameObject.activeSelf);
        Do("wait 0.3");
        Assert.False(Shown("modeSelectionPanel"));
        Do("wait 0.3");
        Assert.True(Shown("modeSelectionPanel"));
    }

    [Fact]
    public void ModesOpenTheirLevelsOrTheUnlockMessage()
    {
        OpenMenu();
        // Locked mode 2 shows its message on modeUnlockBuyPanel, whose y scale is above 1 after
        // 2.5 s and below 0 after 3 s more.
        Do("click modeBttonClick 2", "wait 2.5");
        Assert.Equal("Please Play First 10 Regular Mode Levels To Unlock This MODE", Get<Text>("modeUnlockText").text);
        Assert.True(Find("modeUnlockBuyPanel").transform.localScale.y > 1);
        Do("wait 3");
        Assert.True(Find("modeUnlockBuyPanel").transform.localScale.y < 0);
        Do("click modeBttonClick 3");
        Assert.StartsWith("Please Play First 20 Classic", Get<Text>("modeUnlockText").text);

        // Mode 1 opens its levels. Level 1 is available, while level 2 is locked and shown by a
        // clone labelled 2.
        Do("click modeBttonClick 1");
        Assert.True(Shown("levelSelectionPanel"));
        Assert.False(Shown("modeSelectionPanel"));
        Assert.True(Shown("1") && !Shown("1(Clone)"));
        Assert.True(!Find("2").activeSelf && Shown("2(Clone)"));
        Assert.Equal("2", Find("2(Clone)").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void LockLevelsUnlocksPerMode()
    {
        // Completed counts 4, 3 and 25 give 5, 3 and 20 unlocked buttons. 20 is all the buttons
        // counted, and choosing mode 2 saves currentMode 2.
        OpenMenu(("regularLevelsCompleted", 4), ("classicLevelsCompleted", 3), ("challangingLevelsCompleted", 25));
        Do("click modeBttonClick 1");
        Assert.Equal(5, UnlockedButtons());
        Do("click modeBttonClick 2");
        Assert.Equal(3, UnlockedButtons());
        Assert.Equal(2, PlayerPrefs.GetInt("currentMode"));
        Do("click modeBttonClick 3");
        Assert.Equal(20, UnlockedButtons());
    }

    [Fact]
    public void LevelSelectLoadsTheChosenLevel()
    {
        OpenMenu();
        // Loading with no level selected leaves progressPanel hidden and stays in the menu.
        Do("click modeBttonClick 1", "click loadLvlByName", "wait 1");
        Assert.False(Shown("progressPanel"));
        Assert.NotNull(Object.FindObjectOfType<mainMenu>());

        // The menu is held before loading because its panels are checked after the level scene is
        // up.
        mainMenu menu = Object.FindObjectOfType<mainMenu>();
        // Selecting level 1 saves LevelsPlayed 0, logs regular1_click and dims button 1 below half
        // alpha by 0.3 s. By 0.5 s, the progress panel is up and a level manager exists.
        Do("select 1", "click loadLvlByName", "wait 0.3");
        Assert.Equal(0, PlayerPrefs.GetInt("LevelsPlayed"));
        Assert.Equal(1, Logged("Analytics regular1_click"));
        Assert.True(Get<Image>("1").color.a < 0.5f);
        Do("wait 0.2");
        Assert.True(menu.progressPanel.activeSelf);
        Assert.False(menu.levelSelectionPanel.activeSelf);
        Assert.NotNull(Object.FindObjectOfType<levelManager>());
    }

    [Fact]
    public void OptionsAreSaved()
    {
        OpenMenu();
        // Opening options asks for interstitial 1, which the ads component logs and does not show.
        Do("click optionClick", "wait 0.5");
        Assert.True(Shown("optionPanel"));
        Assert.Equal(1, Logged("Ads: interstitial 1 asked, none shown"));
        // A sound slider of 0.5 saves Sound as 0.2, and the music slider sets backMusic's volume
        // directly.
        Do("slide sound 0.5", "click soundVolChanged", "slide music 0.7", "click musicVolChanged");
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("Sound"), 3);
        Assert.Equal(0.7f, Get<AudioSource>("backMusic").volume);
        // The steering and button choices save Controls 1 and 0 and swap their selected sprites.
        Do("click steeringControlClicked");
        Assert.Equal(1, PlayerPrefs.GetInt("Controls"));
        Assert.Equal("buttonControl1", Get<Image>("buttonControl").sprite.name);
        Do("click ButtonCtrl");
        Assert.Equal(0, PlayerPrefs.GetInt("Controls"));
        Assert.Equal("buttonControl2", Get<Image>("Buttonsimg").sprite.name);
        Do("click steeringCtrl");
        Assert.Equal("steeringControl2", Get<Image>("SteeringImg").sprite.name);
        Do("click vibrationClicked");
        Assert.Equal("vibration2", Get<Image>("vibrationControl").sprite.name);
        // Auto saves AutoControl 1 and shows only AutoImage. Manual saves 0.
        Do("click AutoPD");
        Assert.Equal(1, PlayerPrefs.GetInt("AutoControl"));
        Assert.True(Get<Image>("AutoImage").enabled && !Get<Image>("ManualImage").enabled);
        Do("click ManualPD");
        Assert.Equal(0, PlayerPrefs.GetInt("AutoControl"));
        // Back from options shows the camera orbit panel.
        Do("click backToPlayMenuClickFromOptionMenu");
        Assert.False(Shown("optionPanel"));
        Assert.True(Shown("camOrbitPanel"));
        // the slider comes back where it was left
        Do("click playClick", "wait 1", "click modeBttonClick 1", "select 1", "click loadLvlByName", "wait 4", "click loadMainMenu", "wait 1");
        Assert.Equal(0.5f, Get<Slider>("sound").value, 3);
    }

    [Fact]
    public void StorePurchasesStayUnpaid()
    {
        OpenMenu();
        Do("click storeClick", "wait 0.5");
        Assert.True(Shown("storePanel"));
        // Five purchases log five unpaid lines. CheckInappbtns keeps the buttons shown because no
        // purchase pref is set.
        Do("click buynods_click", "click buyallmodes_click", "click buyalllevels_click", "click buyunlimitrewind_click", "click buyunlimitedtime_click", "click CheckInappbtns");
        Assert.Equal(5, log.ToString().Split('\n').Count(l => l.EndsWith("not paid")));
        Assert.Equal(0, PlayerPrefs.GetInt("NoAdsPurchase") + PlayerPrefs.GetInt("ALLModesDB") + PlayerPrefs.GetInt("ALLLevelsDB"));
        Assert.True(Shown("noadsbtn") && Shown("storeunlockallmods") && Shown("storeunlimitedtime"));
    }

    [Fact]
    public void PurchasesSavedByTheStoreHideTheirButtons()
    {
        // These saved purchases hide their menu buttons, storeunlockallmods included, though
        // ALLModesDB is unset.
        OpenMenu(("NoAdsPurchase", 1), ("ALLLevelsDB", 1), ("buyunlimitedrewindsDB", 1), ("buyunlimittimeDB", 1));
        Assert.False(Shown("noadsbtn") || Shown("storenoads") || Shown("unlockalllevels") || Shown("storeunlockallmods"));
        Assert.False(Shown("storeunlimitedrewinds") || Shown("storeunlimitedtime"));

        // In the level scene, these prefs hide the all-modes, rewind, no-ads and package buttons.
        // Unlimited time and all levels stay shown.
        Open(2, ("ALLModesDB", 1), ("buyunlimitedrewindsDB", 1), ("package2DB", 1));
        Do("wait 0.1");
        Assert.False(Shown("unlockallmode") || Shown("unlimitedrewinds") || Shown("noads"));
        Assert.True(Shown("unlimitedtime") && Shown("unlockalllevels"));
        Assert.False(Find("pausepackage1").activeSelf || Find("comppackage").activeSelf || Find("package2").activeSelf);
    }

    [Fact]
    public void ArrowsScrollTheLevelListWithinItsBounds()
    {
        OpenMenu();
        ScrollRect list = Get<ScrollRect>("scrollpanel");
        // Holding left moves the list to -0.05 after 1 s, and it stops at -0.1 by 3 s.
        Do("click leftarrowscroll", "wait 1");
        Assert.Equal(-0.05f, list.horizontalNormalizedPosition, 3);
        Do("wait 2");
        Assert.Equal(-0.1f, list.horizontalNormalizedPosition, 2);
        // After left is released, holding right for 1 s brings the list back to -0.05.
        Do("click leftscrollup", "click Rightarrowscroll", "wait 1", "click Rightcrollup", "wait 1");
        Assert.Equal(-0.05f, list.horizontalNormalizedPosition, 2);
        // Holding right for 25 s leaves the list at 0.96.
        Do("click Rightarrowscroll", "wait 25");
        Assert.Equal(0.96f, list.horizontalNormalizedPosition, 2);
    }

    [Fact]
    public void DraggingTheOrbitPanelChangesTheView()
    {
        OpenMenu();
        // A drag of 120 moves to camera 1 (View2). Two drags of -120 from there end on camera 2
        // (View3).
        Do("drag 120");
        Assert.Equal(1, cameraAdjuster.Static.camNumber);
        Assert.True(Shown("View2") && !Shown("View1"));
        Do("drag -120", "drag -120");
        Assert.Equal(2, cameraAdjuster.Static.camNumber);
        Assert.True(Shown("View3") && !Shown("View1"));
    }

    [Fact]
    public void PrivacyPolicyAndEventsAreSent()
    {
        OpenMenu();
        // The privacy policy click opens its page once, and the event click logs menu_open.
        Do("click privacypolicy", "click firebaseEvent menu_open");
        Assert.Equal(1, Logged("OpenURL https://studio.example/privacy.html"));
        Assert.Equal(1, Logged("Analytics menu_open"));
    }
}
