/*
 * Runs one level's in-game flow for a forklift parking game: pause, resume, restart, next level,
 * main menu, level completion and failure, an optional countdown timer, and the choice of driving
 * controls. Most state is kept in PlayerPrefs keys, which carry progress, purchases, control
 * choice, language and ad or reward flags between scenes. Start caches the ad, purchase and pallet
 * components, restores saved settings and schedules initializeMode; the per-frame Update and
 * LateUpdate then poll reward flags and run the timer. The end-of-level methods are guarded by two
 * static flags so that only the first of completion or failure is handled, and the scene-changing
 * methods clear those flags again.
 */
using System.Collections;
using FlipWebApps.BeautifulTransitions.Scripts.Transitions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// The static lvlManager is assigned in Start, and Update itself calls the reward handlers through
/// it.
/// </summary>
public class levelManager : MonoBehaviour
{
    public GameObject LoadingPanel;
    public Text adNotAvailableText;
    public Text objText, timerTxt, panelDescriptionTxt, adErrorTxt, restartTxt, mainMenuTxt, resumeTxt, nextTxt;
    public Animator objImage;
    /// <summary>
    /// timerAdCount counts timer expiries in this scene; while it stays at or below timerAdLimit,
    /// an expiry offers the extra-time dialogue instead of failing the level.
    /// </summary>
    public int maxLevels, timerAdLimit = 15, timerAdCount;
    /// <summary>
    /// CarBustedtimer holds the seconds left; minutes and seconds are whole-number parts derived
    /// from it each frame in LateUpdate.
    /// </summary>
    public float CarBustedtimer, minutes, seconds;
    public bool useTimer;
    public RCC_MobileButtons mobileControls;
    /// <summary>
    /// Static, so they survive scene loads; Start and every scene-changing method reset both to
    /// false.
    /// </summary>
    public static bool islevelFailed, islevelCompleted;
    [Header("UI")]
    public GameObject backgroundImg;
    public GameObject menuButton, resumeButton, nextButton, restartButton, SettingButton, timerImage, moveButtons, inwardButton, expandButton, timerAdDialogue;
    public static levelManager lvlManager;
    public Image steeringControl, buttonControl;
    public Sprite steeringControl1, steeringControl2, buttonControl1, buttonControl2;
    /// <summary>
    /// checkads caches the "HasPlaylarge" key at Start; every ad, banner and reward branch below
    /// runs only when it is 0.
    /// </summary>
    int checkads, levelchckads;
    public GameObject RateUs_Panel;

    RectangleBannerAd_aa rectanglebannerScript;

    AdsCallerManager AdCallerScriptComboObj;
    INAPP inappscriptGM;
    public GameObject noads, unlimitedrewinds, unlimitedtime, unlockallmode, unlockalllevels, pausepackage1, package2, comppackage;
    public GameObject controlPanel, BtnAuto, BtnManual;
    paletPOs PaletPOsScript;
    public GameObject FirstTimeControlPanel;
    /// <summary>
    /// NOAds_rateus is set by Rate_Us and then stops restart, next and menu from raising their
    /// ad-call flags; restart stops failures from being logged to analytics.
    /// </summary>
    bool NOAds_rateus, restart;
    void Start()
    {
         // Writes 1 on every start, so CheckinappbtnsGM always hides the no-ads button and the two
         // package rules depend only on their other flag.
         PlayerPrefs.SetInt("NoAdsPurchase", 1);

        // On the first run, the control-choice panel is shown and closed after 9 seconds; the key
        // is set at once, so later runs skip it.
        if (PlayerPrefs.GetInt("FirstTimeControl") == 0)
        {
            FirstTimeControlPanel.SetActive(true);
            Invoke("firstTimeControlPanelOFF", 9f);
            PlayerPrefs.SetInt("FirstTimeControl", 1);
        }

        // The saved pallet-handling mode is shown by colour, with the active button yellow and the
        // other grey (0 means manual).
        if (PlayerPrefs.GetInt("AutoControl") == 0)
        {
            BtnAuto.GetComponent<Image>().color = Color.grey;
            BtnManual.GetComponent<Image>().color = Color.yellow;
        }
        else
        {
            BtnAuto.GetComponent<Image>().color = Color.yellow;
            BtnManual.GetComponent<Image>().color = Color.grey;
        }
        PaletPOsScript = FindObjectOfType<paletPOs>();


        backgroundImg.SetActive(false);
		
		// Either ad component may be absent; the banner helpers test for null and look each one up
		// again when it is missing.
		AdCallerScriptComboObj = (AdsCallerManager)FindObjectOfType(typeof(AdsCallerManager));
        rectanglebannerScript = FindObjectOfType<RectangleBannerAd_aa>();
        inappscriptGM = FindObjectOfType<INAPP>();
        // linkGm is called only when a purchase component exists in the scene.
        if (inappscriptGM != null)
        {
            inappscriptGM.linkGm();
        }
        CheckinappbtnsGM();

        RateUs_Panel.SetActive(false);

        levelchckads = PlayerPrefs.GetInt("LevelsPlayed");
        

        // Start events are named by mode prefix and one-based level number; a LevelsPlayed of 0 in
        // mode 1 logs "regular1_start".
        if (PlayerPrefs.GetInt("currentMode") == 1 )
        {
            CustomAnalytics.logDesignEvent("regular" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_start");
        }
        else if (PlayerPrefs.GetInt("currentMode") == 2)
        {
            CustomAnalytics.logDesignEvent("classic" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_start");
        }
        else if (PlayerPrefs.GetInt("currentMode") == 3)
        {
            CustomAnalytics.logDesignEvent("challenge" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_start");
        }


        checkads = PlayerPrefs.GetInt("HasPlaylarge");
        // With ads enabled, any reward flags left over from an earlier scene are cleared, so
        // Update does not grant a stale reward.
        if (checkads == 0)
        {
            PlayerPrefs.SetInt("RewardWacthed", 0);
            PlayerPrefs.SetInt("WhichForAd", 0);
        }


        PlayerPrefs.SetInt("Next", 0);
        lvlManager = this;

        // Saved control 0 maps to mobile controller 0 and saved control 1 maps to controller 2;
        // the same mapping is used in the click handlers below.
        if (PlayerPrefs.GetInt("Controls") == 0)
        {
            mobileControls.ChangeController(0);

        }
        else
        {
            mobileControls.ChangeController(2);
        }
        AudioListener.volume = 1f;
        // The static flags are cleared here because they keep their values from the previous
        // scene.
        islevelFailed = islevelCompleted = false;
        timerImage.SetActive(false);

        useTimer = false;

        if (PlayerPrefs.GetInt("LanguageType") == 1)
        {
            setChineseLanguage();
        }
        setObjText(2);

        // Invoke runs on scaled time, so the mode setup fires 1.15 game seconds later; by then
        // useTimer may already have been switched on through useTime.
        Invoke("initializeMode", 1.15f);
        if (PlayerPrefs.GetInt("Controls") == 0)
        {

            steeringControl.sprite = steeringControl1;
            buttonControl.sprite = buttonControl2;


        }
        else
        {
            steeringControl.sprite = steeringControl2;
            buttonControl.sprite = buttonControl1;
        }

        // Hides any banner from the previous screen and stops the activity indicator that Load
        // starts before a scene change.
        HideBanner_clickGM();
        Handheld.StopActivityIndicator();
    }
    public void package1_click() 
    {
        if(inappscriptGM!=null)
        {
            inappscriptGM.Buypackage1();
        }
    }

    public void package2_click()
    {
        if (inappscriptGM != null)
        {
            inappscriptGM.Buypackage2();
        }
    }
    /// <summary>
    /// Hides each purchase button whose item is already owned; no branch re-shows a button.
    /// </summary>
    public void CheckinappbtnsGM()
    {
        if (PlayerPrefs.GetInt("NoAdsPurchase") == 1)
        {
            noads.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ALLLevelsDB") == 1)
        {
            unlockalllevels.SetActive(false);
        }
        if (PlayerPrefs.GetInt("ALLModesDB") == 1)
        {
            unlockallmode.SetActive(false);
        }
        if (PlayerPrefs.GetInt("buyunlimitedrewindsDB") == 1)
        {
            unlimitedrewinds.SetActive(false);
        }
        if (PlayerPrefs.GetInt("buyunlimittimeDB") == 1)
        {
            unlimitedtime.SetActive(false);
        }

        // Package 1 is hidden on both the pause and the completion panels when it was bought, or
        // when both unlimited rewinds and no-ads are owned separately.
        if (PlayerPrefs.GetInt("package1DB") == 1 || (PlayerPrefs.GetInt("buyunlimitedrewindsDB") == 1 && PlayerPrefs.GetInt("NoAdsPurchase") == 1))
        {
            pausepackage1.SetActive(false);
            comppackage.SetActive(false);
        }

        // Package 2 is hidden when it was bought, or when both unlimited time and no-ads are
        // owned.
        if (PlayerPrefs.GetInt("package2DB") == 1 || (PlayerPrefs.GetInt("buyunlimittimeDB") == 1 && PlayerPrefs.GetInt("NoAdsPurchase") == 1))
        {
            package2.SetActive(false);
        }

    }
    /// <summary>
    /// Polls PlayerPrefs every frame for a reward result. A value of 1 grants the reward chosen by
    /// "WhichForAd" (1 gives 30 timer seconds, 2 allows a rewind), and a value of 2 fails the level
    /// with the ad-error message; each flag is reset to 0 so the result is handled once.
    /// </summary>
    void Update()
    {
        if (checkads == 0)
        {
            if (PlayerPrefs.GetInt("RewardWacthed") == 1)
            {
                if (PlayerPrefs.GetInt("WhichForAd") == 1)
                {
                    lvlManager.give30MoreSeconds();
                    PlayerPrefs.SetInt("WhichForAd", 0);
                }
                else if (PlayerPrefs.GetInt("WhichForAd") == 2)
                {
                    GameControllerParking.rewind.allowReward();
                    PlayerPrefs.SetInt("WhichForAd", 0);

                }
                PlayerPrefs.SetInt("RewardWacthed", 0);
            }
            else if (PlayerPrefs.GetInt("RewardWacthed") == 2)
            {
                lvlManager.levelFailedWithAdError();
                PlayerPrefs.SetInt("RewardWacthed", 0);
            }
        }
    }



    /// <summary>
    /// Replaces the panel button labels and the ad-error text with the alternate-language strings
    /// when LanguageType is 1.
    /// </summary>
    void setChineseLanguage()
    {
        adErrorTxt.text = "视频不可用！";
        restartTxt.text = "重新开始";
        mainMenuTxt.text = "主菜单";
        resumeTxt.text = "恢复";
        nextTxt.text = "下一个";

    }
    /// <summary>
    /// Sets the rewind limit on the sibling GameControllerParking by mode: 3 in mode 1, 1 in mode
    /// 2, and 100 once unlimited rewinds are owned. Mode 3 instead shortens an already running
    /// timer by 40 seconds (120 becomes 80) and allows only one extra-time offer.
    /// </summary>
    void initializeMode()
    {
        if (PlayerPrefs.GetInt("buyunlimitedrewindsDB") == 0)
        {
            if (PlayerPrefs.GetInt("currentMode") == 1)
            {
                gameObject.GetComponent<GameControllerParking>().RewindCountLimit = 3;
            }
            else if (PlayerPrefs.GetInt("currentMode") == 2)
            {
                gameObject.GetComponent<GameControllerParking>().RewindCountLimit = 1;
            }
            else if (PlayerPrefs.GetInt("currentMode") == 3 && useTimer)
            {
                useTime(CarBustedtimer - 40);
                timerAdLimit = 1;
            }
        }
        else if (PlayerPrefs.GetInt("buyunlimitedrewindsDB") == 1)
        {
            gameObject.GetComponent<GameControllerParking>().RewindCountLimit = 100;
            Debug.Log("unlimitedrewind purchased");
        }
    }

    /// <summary>
    /// Starts the countdown shown by LateUpdate; the timer image is made visible here because Start
    /// hides it.
    /// </summary>
    public void useTime(float time)
    {
        useTimer = true;
        timerImage.SetActive(true);
        CarBustedtimer = time;
    }
    public void packageDelivered()
    {
        setObjText(1);
    }
    public void showExtendedForkButtons()
    {
        inwardButton.SetActive(true);
        expandButton.SetActive(true);
    }
    public void hideExtendedForkButtons()
    {
        inwardButton.SetActive(false);
        expandButton.SetActive(false);
    }
    /// <summary>
    /// Shows one objective message: 1 after a delivery, 2 at level start, and 3 when one more
    /// delivery is needed. Values outside 1 to 3 leave the text unchanged but still replay the
    /// animation. Turning the object off and on re-enables its Animator, so the prompt plays again
    /// from its entry state.
    /// </summary>
    public void setObjText(int n)
    {
        objImage.gameObject.SetActive(false);
        objImage.gameObject.SetActive(true);
        switch (n)
        {
            case 1://package delivered
                if (PlayerPrefs.GetInt("LanguageType") == 1)
                {
                    objText.text = "尼斯 工作";
                }
                else
                {
                    objText.text = "Nice Job";
                }


                break;
            case 2://pick package
                if (PlayerPrefs.GetInt("LanguageType") == 1)
                {
                    objText.text = "交付 该 包";
                }
                else
                {
                    objText.text = "Deliver The Package";
                }


                break;
            case 3://held
                if (PlayerPrefs.GetInt("LanguageType") == 1)
                {
                    objText.text = "尼斯 工作, 现在 交付 1 更多";
                }
                else
                {
                    objText.text = "Nice Job, Now Deliver 1 more";
                }

                break;

        }
    }
    /// <summary>
    /// Counts the timer down in scaled time, so it stops while Time.timeScale is 0. The display
    /// uses whole seconds: 95.4 gives (int)95, which is 1 minute and 35 seconds, shown as " 01:35".
    /// </summary>
    void LateUpdate()
    {

        if (useTimer)
        {
            CarBustedtimer -= Time.deltaTime;

            minutes = (int)CarBustedtimer / 60;
            seconds = (int)CarBustedtimer % 60;
            timerTxt.text = string.Format(" {0:00}:{1:00}", minutes, seconds);
            // Turns the text red only on frames where the display reads 00:30 exactly.
            if (seconds == 30 && minutes == 0)
            {
                timerTxt.color = Color.red;
            }
            // On expiry the timer is stopped and clamped to 0. With timerAdLimit 1, the first
            // expiry gives count 1, which pauses the game and offers the dialogue; the second
            // expiry gives count 2 and fails the level.
            if (CarBustedtimer <= 0)
            {

                useTimer = false;
                CarBustedtimer = 0;

                timerAdCount++;
                if (timerAdCount <= timerAdLimit)
                {
                    Time.timeScale = 0;
                    timerAdDialogue.SetActive(true);
                }
                else
                {
                    levelFailed();
                }

            }
        }
    }
    void freezeTime()
    {
        Time.timeScale = 0;
    }
    /// <summary>
    /// Opens the pause panel with transitions and mutes audio. Freezing is delayed 0.7 seconds so
    /// the transitions can play, because a timeScale of 0 would stop them.
    /// </summary>
    public void pauseGame()
    {
        CcClass.post_show_inter(3, 1);
        backgroundImg.SetActive(true);
        if (PlayerPrefs.GetInt("LanguageType") == 1)
        {
            panelDescriptionTxt.text = "游戏暂停";
        }
        else
        {
            panelDescriptionTxt.text = "Game Paused";
        }

        TransitionHelper.TransitionIn(resumeButton);
        TransitionHelper.TransitionIn(pausepackage1);
        TransitionHelper.TransitionIn(menuButton);
        TransitionHelper.TransitionIn(restartButton);
        TransitionHelper.TransitionIn(SettingButton);

        AudioListener.volume = 0f;

        // Cancels a pending hidePauseBackground from a resume less than 0.5 seconds earlier, which
        // would otherwise hide this new pause panel.
        CancelInvoke("hidePauseBackground");
        Invoke("freezeTime", 0.7f);
        if (PlayerPrefs.GetInt("LevelsPlayed") >= 0 )
        {
            if (checkads == 0)
            {
                Showbanner_ClickGM();
            }
        }
    }
    void hidePauseBackground()
    {
        backgroundImg.SetActive(false);
        AudioListener.volume = 1f;
    }
    /// <summary>
    /// Undoes pauseGame. It cancels a freeze still pending from a quick pause and restores
    /// timeScale before running the out transitions, and it hides the background and restores audio
    /// 0.5 seconds later.
    /// </summary>
    public void resumeGame()
    {
        LoadingPanel.SetActive(true);
        HideBanner_clickGM();
        CancelInvoke("freezeTime");
        Time.timeScale = 1f;
        TransitionHelper.TransitionOut(resumeButton);
        TransitionHelper.TransitionOut(pausepackage1);
        TransitionHelper.TransitionOut(menuButton);
        TransitionHelper.TransitionOut(restartButton);
        TransitionHelper.TransitionOut(SettingButton);
        Invoke("hidePauseBackground", 0.5f);
        // After the second level, with ads enabled, this stores a flag asking for a pause ad.
        if (PlayerPrefs.GetInt("LevelsPlayed") > 1)
        {
            if (checkads == 0)
            {
                PlayerPrefs.SetInt("PauseAdCallDB", 1);
            }
        }
    }
    /// <summary>
    /// Runs once per level, because either static flag blocks it. It raises the saved completed
    /// count for the current mode to LevelsPlayed+1 if it was not already higher (LevelsPlayed 4
    /// with a count of 4 gives 5), then logs clear events and shows the completion panel.
    /// </summary>
    public void levelcomplete()
    {
        if (!islevelCompleted && !islevelFailed)
        {
            if (PlayerPrefs.GetInt("currentMode") == 1)
            {
                if (PlayerPrefs.GetInt("regularLevelsCompleted") <= PlayerPrefs.GetInt("LevelsPlayed"))
                {
                    PlayerPrefs.SetInt("regularLevelsCompleted", PlayerPrefs.GetInt("LevelsPlayed") + 1);
                }
                // Clearing regular level index 9, the tenth level, opens classic mode by setting
                // its count to 1 if it is still 0.
                if (PlayerPrefs.GetInt("LevelsPlayed") == 9)
                {
                    if (PlayerPrefs.GetInt("classicLevelsCompleted") == 0)
                    {
                        PlayerPrefs.SetInt("classicLevelsCompleted", 1);
                    }
                }
                // The per-level first-attempt key is shared with the failure methods, so whichever
                // of clear or fail comes first logs the "_1stAttempt" event and sets the key, and
                // later results log only "_overall".
                if (PlayerPrefs.GetInt("Mode1FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString()) == 0)
                {
                    CustomAnalytics.logDesignEvent("regular" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_clear_1stAttempt");
                    PlayerPrefs.SetInt("Mode1FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString(), 1);
                }
                CustomAnalytics.logDesignEvent("regular" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_clear_overall");
            }
            else if (PlayerPrefs.GetInt("currentMode") == 2)
            {
                if (PlayerPrefs.GetInt("classicLevelsCompleted") <= PlayerPrefs.GetInt("LevelsPlayed"))
                {
                    PlayerPrefs.SetInt("classicLevelsCompleted", PlayerPrefs.GetInt("LevelsPlayed") + 1);
                }
                // Clearing classic level index 19 opens challenge mode in the same way.
                if (PlayerPrefs.GetInt("LevelsPlayed") == 19)
                {
                    if (PlayerPrefs.GetInt("challangingLevelsCompleted") == 0)
                    {
                        PlayerPrefs.SetInt("challangingLevelsCompleted", 1);
                    }
                }
                if (PlayerPrefs.GetInt("Mode2FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString()) == 0)
                {
                    CustomAnalytics.logDesignEvent("classic" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_clear_1stAttempt");
                    PlayerPrefs.SetInt("Mode2FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString(), 1);
                }
                CustomAnalytics.logDesignEvent("classic" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_clear_overall");

            }
            else if (PlayerPrefs.GetInt("currentMode") == 3)
            {
                if (PlayerPrefs.GetInt("challangingLevelsCompleted") <= PlayerPrefs.GetInt("LevelsPlayed"))
                {
                    PlayerPrefs.SetInt("challangingLevelsCompleted", PlayerPrefs.GetInt("LevelsPlayed") + 1);
                }
                if (PlayerPrefs.GetInt("Mode3FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString()) == 0)
                {
                    CustomAnalytics.logDesignEvent("challenge" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_clear_1stAttempt");
                    PlayerPrefs.SetInt("Mode3FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString(), 1);
                }
                CustomAnalytics.logDesignEvent("challenge" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_clear_overall");
            }
            Debug.Log("LevelsPlayed NO : " + PlayerPrefs.GetInt("LevelsPlayed"));
            islevelCompleted = true;
            AudioListener.volume = 0f;
            backgroundImg.SetActive(true);
            if (PlayerPrefs.GetInt("LanguageType") == 1)
            {
                panelDescriptionTxt.text = "等级已完成";
            }
            else
            {
                panelDescriptionTxt.text = "Level Completed";
            }

            TransitionHelper.TransitionIn(nextButton);
            TransitionHelper.TransitionIn(menuButton);
            TransitionHelper.TransitionIn(restartButton);
            TransitionHelper.TransitionIn(comppackage);

            // Below 5 the counter steps 0, 1, 2, then 3, which hides the banner and resets it to
            // 1, so it then cycles 2, 1, 2, 1. Rate_Us sets it to 11, after which the else branch
            // shows the banner.
            if (PlayerPrefs.GetInt("RateUs_Counter") < 5)
            {
                PlayerPrefs.SetInt("RateUs_Counter", PlayerPrefs.GetInt("RateUs_Counter") + 1);
                if (PlayerPrefs.GetInt("RateUs_Counter") == 3)
                {
                    HideBanner_clickGM();
                    PlayerPrefs.SetInt("RateUs_Counter", 1);
                }
            }
            else
            {
                if (checkads == 0)
                {
                    Showbanner_ClickGM();
                }
            }
            // Shows the banner whenever the counter is neither 1 nor 3; a value of 11 therefore
            // reaches ShowBanner through both this check and the else branch above.
            if (PlayerPrefs.GetInt("RateUs_Counter") != 3 && PlayerPrefs.GetInt("RateUs_Counter") != 1)
            {
                if (checkads == 0)
                {
                    Showbanner_ClickGM();
                }
            }
        }
    }
    /// <summary>
    /// Closes the rating panel in every case. Only when the key "rateusclick" is 0 and the device
    /// is online does it open the store page and set RateUs_Counter to 11. NOAds_rateus is then set
    /// either way.
    /// </summary>
    public void Rate_Us()
    {
        if (PlayerPrefs.GetInt("rateusclick") == 0)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (RateUs_Panel != null)
                {
                    RateUs_Panel.SetActive(false);
                }
            }

            else
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.forkliftgame");
                PlayerPrefs.SetInt("RateUs_Counter", 11);
                if (RateUs_Panel != null)
                {
                    RateUs_Panel.SetActive(false);
                }
            }
        }
        else
        {
            if (RateUs_Panel != null)
            {
                RateUs_Panel.SetActive(false);
            }
        }
        NOAds_rateus = true;
    }

    /// <summary>
    /// Dismisses the rating panel and, with ads enabled, shows the banner instead.
    /// </summary>
    public void LaterRate_Click()
    {
        if (RateUs_Panel != null)
        {
            RateUs_Panel.SetActive(false);
        }
        if (checkads == 0)
        {
            Showbanner_ClickGM();
        }
    }
    /// <summary>
    /// Reloads scene index 2. The flags, timeScale and ad request are set in the same call because
    /// LoadScene finishes on a later frame, so the rest of this method still runs on the old scene.
    /// </summary>
    public void restartLevel()
    {
        LoadingPanel.SetActive(true);
        HideBanner_clickGM();
        restart = true;
        islevelCompleted = islevelFailed = false;
        Time.timeScale = 1;

        SceneManager.LoadScene(2);
        // From the third level on, unless Rate_Us was used this scene, this stores a flag asking
        // for a failure ad.
        if (PlayerPrefs.GetInt("LevelsPlayed") > 1)
        {
            if (!NOAds_rateus)
            {
                if (checkads == 0)
                {
                    PlayerPrefs.SetInt("LvlFailedAdCallDB", 1);
                }
            }
        }
        if (PlayerPrefs.GetInt("currentMode") == 1)
        {
            CustomAnalytics.logDesignEvent("regular" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_restart");
        }
        else if (PlayerPrefs.GetInt("currentMode") == 2)
        {
            CustomAnalytics.logDesignEvent("classic" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_restart");
        }
        else if (PlayerPrefs.GetInt("currentMode") == 3)
        {
            CustomAnalytics.logDesignEvent("challenge" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_restart");
        }

        StartCoroutine(Load());
    }
    /// <summary>
    /// Advances to the next level and reloads scene 2. LevelsPlayed wraps: 49 becomes 50, and 50
    /// becomes 0.
    /// </summary>
    public void loadNextLevel()
    {
        LoadingPanel.SetActive(true);
        HideBanner_clickGM();

        PlayerPrefs.SetInt("Next", 1);

        PlayerPrefs.SetInt("privacypolicy", 2);
        islevelCompleted = islevelFailed = false;
        int prev = PlayerPrefs.GetInt("LevelsPlayed");

        if (prev < 50)
            PlayerPrefs.SetInt("LevelsPlayed", PlayerPrefs.GetInt("LevelsPlayed") + 1);
        else
            PlayerPrefs.SetInt("LevelsPlayed", 0);
        TransitionHelper.TransitionOut(resumeButton);
        TransitionHelper.TransitionOut(menuButton);
        TransitionHelper.TransitionOut(restartButton);
        TransitionHelper.TransitionOut(comppackage);
        Time.timeScale = 1;
        Application.LoadLevel(2);

        if (PlayerPrefs.GetInt("LevelsPlayed") > 1)
        {
            if (!NOAds_rateus)
            {
                if (checkads == 0)
                {
                    PlayerPrefs.SetInt("LvlCompleteAdCallDB", 1);
                }
            }
        }
        StartCoroutine(Load());
        // These click events are logged after the increment, so going from index 3 to 4 in mode 1
        // logs "regular5_click", the level being opened.
        if (PlayerPrefs.GetInt("currentMode") == 1)
        {
            CustomAnalytics.logDesignEvent("regular" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_click");
        }
        else if (PlayerPrefs.GetInt("currentMode") == 2)
        {
            CustomAnalytics.logDesignEvent("classic" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_click");
        }
        else if (PlayerPrefs.GetInt("currentMode") == 3)
        {
            CustomAnalytics.logDesignEvent("challenge" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_click");
        }
    }

    /// <summary>
    /// Returns to scene index 1, clearing the end-of-level flags and the frozen time first, and
    /// after the second level it asks for the completion ad.
    /// </summary>
    public void loadMainMenu()
    {
        LoadingPanel.SetActive(true);
        HideBanner_clickGM();
        islevelCompleted = islevelFailed = false;
        Time.timeScale = 1;
        SceneManager.LoadScene(1);

        if (PlayerPrefs.GetInt("LevelsPlayed") > 1)
        {
            if (!NOAds_rateus)
            {
                if (checkads == 0)
                {
                    PlayerPrefs.SetInt("LvlCompleteAdCallDB", 1);
                }
            }
        }
        StartCoroutine(Load());
    }

    /// <summary>
    /// Fails the level after a reward ad reports an error, by the same path as levelFailed, but it
    /// also shows the ad-unavailable text and freezes after 1 second instead of 2.
    /// </summary>
    public void levelFailedWithAdError()
    {
        if (!islevelCompleted && !islevelFailed)
        {
            // timeScale is restored first because Invoke uses scaled time; after the timer
            // dialogue set it to 0, the delayed freezeTime would otherwise never fire.
            Time.timeScale = 1;
            islevelFailed = true;

            AudioListener.volume = 0f;
            backgroundImg.SetActive(true);
            adNotAvailableText.gameObject.SetActive(true);
            if (PlayerPrefs.GetInt("LanguageType") == 1)
            {
                panelDescriptionTxt.text = "级别失败";
            }
            else
            {
                panelDescriptionTxt.text = "Level Failed";
            }
            // In manual pallet mode, the auto/manual choice panel is offered for 6 seconds.
            if (PlayerPrefs.GetInt("AutoControl") == 0)
            {
                controlPanel.SetActive(true);
                Invoke("AutoOFFControlPAnel", 6f);
            }
            TransitionHelper.TransitionIn(menuButton);
            TransitionHelper.TransitionIn(restartButton);
            TransitionHelper.TransitionIn(package2);
            Invoke("freezeTime", 1f);
            if (PlayerPrefs.GetInt("LevelsPlayed") >= 0)
            {
                if (checkads == 0)
                {
                    Showbanner_ClickGM();
                }
            }

            if (PlayerPrefs.GetInt("currentMode") == 1)
            {
                if (!restart)
                {
                    if (PlayerPrefs.GetInt("Mode1FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString()) == 0)
                    {
                        CustomAnalytics.logDesignEvent("regular" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_fail_1stAttempt");
                        PlayerPrefs.SetInt("Mode1FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString(), 1);
                    }
                    CustomAnalytics.logDesignEvent("regular" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_fail_overall");
                }
            }
            else if (PlayerPrefs.GetInt("currentMode") == 2)
            {
                if (!restart)
                {
                    if (PlayerPrefs.GetInt("Mode2FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString()) == 0)
                    {
                        CustomAnalytics.logDesignEvent("classic" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_fail_1stAttempt");
                        PlayerPrefs.SetInt("Mode2FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString(), 1);
                    }
                    CustomAnalytics.logDesignEvent("classic" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_fail_overall");
                }
            }
            else if (PlayerPrefs.GetInt("currentMode") == 3)
            {
                if (!restart)
                {
                    if (PlayerPrefs.GetInt("Mode3FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString()) == 0)
                    {
                        CustomAnalytics.logDesignEvent("challenge" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_fail_1stAttempt");
                        PlayerPrefs.SetInt("Mode3FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString(), 1);
                    }
                    CustomAnalytics.logDesignEvent("challenge" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_fail_overall");
                }
            }
        }
    }

    /// <summary>
    /// Shared failure path, for example from a timer expiring past its ad limit or from
    /// TimerVideoNo. It shows the failure panel, freezes after 2 seconds, shows the banner when ads
    /// are on, and logs fail events unless a restart is under way.
    /// </summary>
    public void levelFailed()
    {
        if (!islevelCompleted && !islevelFailed)
        {
            Time.timeScale = 1;
            islevelFailed = true;

            AudioListener.volume = 0f;
            backgroundImg.SetActive(true);
            if (PlayerPrefs.GetInt("LanguageType") == 1)
            {
                panelDescriptionTxt.text = "级别失败";
            }
            else
            {
                panelDescriptionTxt.text = "Level Failed";
            }
            if (PlayerPrefs.GetInt("AutoControl") == 0)
            {
                controlPanel.SetActive(true);
                Invoke("AutoOFFControlPAnel", 6f);
            }

            TransitionHelper.TransitionIn(menuButton);
            TransitionHelper.TransitionIn(restartButton);
            TransitionHelper.TransitionIn(package2);

            Invoke("freezeTime", 2f);

            if (PlayerPrefs.GetInt("LevelsPlayed") >= 0)
            {
                if (checkads == 0)
                {
                    Showbanner_ClickGM();
                }
            }

            if (PlayerPrefs.GetInt("currentMode") == 1)
            {
                if (!restart)
                {
                    if (PlayerPrefs.GetInt("Mode1FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString()) == 0)
                    {
                        CustomAnalytics.logDesignEvent("regular" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_fail_1stAttempt");
                        PlayerPrefs.SetInt("Mode1FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString(), 1);
                    }
                    CustomAnalytics.logDesignEvent("regular" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_fail_overall");
                }
            }
            else if (PlayerPrefs.GetInt("currentMode") == 2)
            {
                if (!restart)
                {
                    if (PlayerPrefs.GetInt("Mode2FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString()) == 0)
                    {
                        CustomAnalytics.logDesignEvent("classic" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_fail_1stAttempt");
                        PlayerPrefs.SetInt("Mode2FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString(), 1);
                    }
                    CustomAnalytics.logDesignEvent("classic" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_fail_overall");
                }
            }
            else if (PlayerPrefs.GetInt("currentMode") == 3 && !restart)
            {
                if (PlayerPrefs.GetInt("Mode3FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString()) == 0)
                {
                    CustomAnalytics.logDesignEvent("challenge" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_fail_1stAttempt");
                    PlayerPrefs.SetInt("Mode3FirstAttempt" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString(), 1);
                }
                CustomAnalytics.logDesignEvent("challenge" + (PlayerPrefs.GetInt("LevelsPlayed") + 1).ToString() + "_fail_overall");
            }
        }
    }

    /// <summary>
    /// Reward for the extra-time ad: it resumes time and restarts the countdown at 30 seconds.
    /// timerAdCount is kept, so the next expiry is still checked against timerAdLimit.
    /// </summary>
    public void give30MoreSeconds()
    {
        Time.timeScale = 1f;
        useTimer = true;
        CarBustedtimer = 30f;
    }

    /// <summary>
    /// Asks for a rewarded ad tied to extra time; Update grants the 30 seconds when "RewardWacthed"
    /// later reads 1. Time stays frozen until then.
    /// </summary>
    public void TimerVideoYes()
    {
        timerAdDialogue.SetActive(false);
        if (checkads == 0)
        {
            PlayerPrefs.SetInt("WhichForAd", 1);
            PlayerPrefs.SetInt("RewardAdCallDB", 1);
        }
    }

    /// <summary>
    /// Declining the offer fails the level at once.
    /// </summary>
    public void TimerVideoNo()
    {
        timerAdDialogue.SetActive(false);
        gameObject.GetComponent<levelManager>().levelFailed();
    }
    /// <summary>
    /// Picking a control here cancels the 9-second timeout, which would otherwise reset the choice
    /// to buttons.
    /// </summary>
    public void firsttime_ButtonCtrl()
    {
        PlayerPrefs.SetInt("Controls", 0);
        mobileControls.ChangeController(0);

        if (IsInvoking("firstTimeControlPanelOFF"))
        {
            CancelInvoke("firstTimeControlPanelOFF");
        }
    }

    public void firsttime_steeringCtrl()
    {
        PlayerPrefs.SetInt("Controls", 1);
        mobileControls.ChangeController(2);
        if (IsInvoking("firstTimeControlPanelOFF"))
        {
            CancelInvoke("firstTimeControlPanelOFF");
        }
    }

    /// <summary>
    /// Timeout for the first-run panel: it closes the panel and falls back to saved control 0 and
    /// controller 0.
    /// </summary>
    void firstTimeControlPanelOFF()
    {
        FirstTimeControlPanel.SetActive(false);
        PlayerPrefs.SetInt("Controls", 0);
        mobileControls.ChangeController(0);
    }

    /// <summary>
    /// Toggles between the two saved control schemes and swaps the two icons, so the icon pair
    /// always matches the saved value.
    /// </summary>
    public void steeringControlClicked()
    {

        if (PlayerPrefs.GetInt("Controls") == 1)
        {
            PlayerPrefs.SetInt("Controls", 0);
            mobileControls.ChangeController(0);
            steeringControl.sprite = steeringControl1;
            buttonControl.sprite = buttonControl2;

        }
        else
        {
            PlayerPrefs.SetInt("Controls", 1);
            mobileControls.ChangeController(2);
            steeringControl.sprite = steeringControl2;
            buttonControl.sprite = buttonControl1;
        }

    }
    /// <summary>
    /// Shows the banner on each ad component that is already cached. A missing one is only looked
    /// up again, so it is shown from the next call onward.
    /// </summary>
    void Showbanner_ClickGM()
    {
        if (rectanglebannerScript != null)
        {
            rectanglebannerScript.ShowBanner();
        }
        else
        {
            rectanglebannerScript = FindObjectOfType<RectangleBannerAd_aa>();
        }

        if (AdCallerScriptComboObj != null)
        {
            AdCallerScriptComboObj.ShowBanner();
        }
        else
        {
            AdCallerScriptComboObj = (AdsCallerManager)FindObjectOfType(typeof(AdsCallerManager));
        }

    }
    /// <summary>
    /// Mirror of Showbanner_ClickGM for hiding; a component found in this call is not hidden until
    /// the next call.
    /// </summary>
    void HideBanner_clickGM()
    {
        if (rectanglebannerScript != null)
        {
            rectanglebannerScript.HideBanner();
        }
        else
        {
            rectanglebannerScript = FindObjectOfType<RectangleBannerAd_aa>();
        }
        if (AdCallerScriptComboObj != null)
        {
            AdCallerScriptComboObj.HideBanner();
        }
        else
        {
            AdCallerScriptComboObj = (AdsCallerManager)FindObjectOfType(typeof(AdsCallerManager));
        }
    }
    /// <summary>
    /// Looks up the pallet component again, since it may not have been present at Start. It then
    /// switches it to manual, saves the choice, highlights the manual button and closes the choice
    /// panel.
    /// </summary>
    public void ManualControls_Click()
    {
        PaletPOsScript = FindObjectOfType<paletPOs>();
        if (PaletPOsScript != null)
        {
            PaletPOsScript.Manual();
        }
        PlayerPrefs.SetInt("AutoControl", 0);
        BtnAuto.GetComponent<Image>().color = Color.grey;
        BtnManual.GetComponent<Image>().color = Color.yellow;
        AutoOFFControlPAnel();
    }
    /// <summary>
    /// Same as ManualControls_Click but for auto mode, saving AutoControl as 1.
    /// </summary>
    public void AutoControls_Click()
    {
        PaletPOsScript = FindObjectOfType<paletPOs>();
        if (PaletPOsScript != null)
        {
            PaletPOsScript.Auto();
        }
        PlayerPrefs.SetInt("AutoControl", 1);
        BtnAuto.GetComponent<Image>().color = Color.yellow;
        BtnManual.GetComponent<Image>().color = Color.grey;
        AutoOFFControlPAnel();
    }

    void AutoOFFControlPAnel()
    {
        controlPanel.SetActive(false);
    }
    /// <summary>
    /// Drops every pending Invoke, such as freezeTime or the panel timeouts, so none of them runs
    /// after this component is disabled.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke();
    }



    /// <summary>
    /// Starts the small Android activity indicator; Start in the next loaded scene stops it.
    /// </summary>
    IEnumerator Load()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedSmall);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0f);
    }
}
