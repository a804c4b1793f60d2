/*
 * Drives the game's main menu scene: it restores saved settings into the option widgets, shows and
 * hides the menu, mode, level, option and store panels, and finally loads the gameplay scene.
 * Nearly all state lives in PlayerPrefs keys, which are read in Start and written back by the UI
 * handlers. Panel changes are staged with Invoke delays, about 0.48 s, so fades and button
 * animations can play before the next panel appears. Ad and purchase objects are found at runtime,
 * and each call to them is skipped when the object is not in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class mainMenu : MonoBehaviour
{

    [Header("Transition Buttons")]
    public GameObject playButton;
    public GameObject playButton_Blinking;
    public BlinkObj BlinkObjScript;
    public GameObject optionMoreButton;
    public GameObject removeAdsButton;
    public GameObject restoreAdsButton;
    public GameObject backButton;
    public GameObject levelSelectionbackButton;

    [Header("Level Selection Buttons")]
    public Sprite lockButton;

    public GameObject buttonsParent;
    public lockLevels levels;
    /// <summary>
    /// Filled in Start from buttonsParent's children, which replaces anything assigned in the
    /// inspector.
    /// </summary>
    public Image[] levelButtonsImage;
    public ButtonFadeInFadeOut[] levelSelectionButtonsTransitions;
    [Header("Others")]
    public Button mode2Lock;
    [Header("Others")]
    public Button mode3Lock;
    public GameObject optionPanel;
    public GameObject storePanel;
    public GameObject modeSelectionPanel;
    public GameObject MainPanel;

    public GameObject levelSelectionPanel;
    public GameObject progressPanel;

    public GameObject camOrbitPanel;

    public GameObject modeUnlockBuyPanel;
    public Text modeUnlockText;

    public Slider sound;
    public Slider music;

    public Image steeringControl;
    public Image buttonControl;
    public Image vibrationControl;
	public Image AutoImage;
	public Image ManualImage;

	public Sprite steeringControl1;
    public Sprite steeringControl2;

    public Sprite buttonControl1;
    public Sprite buttonControl2;

    public Sprite vibration1;
    public Sprite vibration2;

    /// <summary>
    /// Set by modeBttonClick and read by loadLvlByName to pick the analytics prefix: 1 regular, 2
    /// classic, 3 challenge.
    /// </summary>
    public int currentModeClicked = 0;

    public AudioSource backMusic;


    public Text playTxt;
    public Text removeAdsTxt;
    public Text backTxt1;
    public Text backTxt2;
    public Text backTxt3;
    public Text soundTxt;
    public Text musicTxt;
    public Text controlTxt;
    public Text okTxt;
    public Text buyTxt;

    public GameObject MenuStartLoading;
	public GameObject blinkbtn2;
	public GameObject blinkbtn3;
	public GameObject useragreement;
	public GameObject Btnprivacypolicy;
	int checkads;
	int levelchckads;
	public GameObject leftarrow;
	public GameObject rightarrow;
	public ScrollRect scrollpanel;
	/// <summary>
	/// While true, Update nudges the level scroll view one step per frame; the arrow press and
	/// release handlers set and clear it.
	/// </summary>
	bool scrolright;
	bool scrolleft;
	AdsCallerManager AdCallerScriptComboObj;
	RectangleBannerAd_aa rectangleBannerScriptMenu;
	INAPP inappScript;
	public GameObject noadsbtn;
	public GameObject unlockallmodes;
	public GameObject unlockalllevels;
	public GameObject storeunlimitedrewinds;
	public GameObject storeunlimitedtime;

	public GameObject storenoads;
	public GameObject storeunlockalllevels;
	public GameObject storeunlockallmods;
	public GameObject package1;
	public GameObject package2;
	/// <summary>
	/// Static, so it keeps its value across scene reloads in one session. The loading overlay is
	/// therefore skipped on the first menu entry and shown on each later return.
	/// </summary>
	public static bool onceload;
	public Image SteeringImg;
	public Image Buttonsimg;
	public GameObject FirstTimeControlPanel;
	/// <summary>
	/// The order of steps matters. Ad and purchase objects are found first so CheckInappbtns and
	/// the banner coroutine can use them. Saved settings are then pushed into the widgets, the
	/// level buttons are collected, and onceload is set last.
	/// </summary>
	void Start()
    {
		AdCallerScriptComboObj = FindObjectOfType<AdsCallerManager>();
		rectangleBannerScriptMenu = FindObjectOfType<RectangleBannerAd_aa>();
		inappScript = FindObjectOfType<INAPP>();
		if (inappScript!=null)
        {
			inappScript.linkmenu();
        }
		if (AdCallerScriptComboObj != null)
		{
			AdCallerScriptComboObj.RequestBanner();
		}
		CheckInappbtns();
		StartCoroutine(HideBanner_clickMenu());

		// On a fresh install "privacypolicy" reads 0 and becomes 1. A stored value of 2 hides the
		// policy button.
		if (PlayerPrefs.GetInt("privacypolicy") == 0)
		{
			PlayerPrefs.SetInt("privacypolicy", 1);
		}
		levelchckads = PlayerPrefs.GetInt("LevelsPlayed");
		if (PlayerPrefs.GetInt("privacypolicy")==2)
		{
			Btnprivacypolicy.SetActive(false);
		}
		// Once Play has been pressed, as recorded by playClick, the blinking hint stays off on
		// every later visit.
		if (PlayerPrefs.GetInt("PlayClick") == 1)
		{
			BlinkObjScript.enabled = false;
			playButton_Blinking.SetActive(false);
			
		}

		if (PlayerPrefs.GetInt("privacypolicy") == 0)
		{
			useragreement.SetActive(false);
			PlayerPrefs.SetInt("privacypolicy", 1);
		}
		checkads = PlayerPrefs.GetInt("HasPlaylarge");
		if (PlayerPrefs.GetInt("onceblink") == 0)
		{
			blinkbtn2.SetActive(true);
			blinkbtn3.SetActive(true);
			PlayerPrefs.SetInt("onceblink", 1);
		}
		if (onceload)
		{
			MenuStartLoading.SetActive(true);
		}

		// Both delays count from the same moment, so CheckNext (0.3 s) runs before the overlay is
		// hidden (0.5 s).
		Invoke("LoadingScreen",0.5f);
		Invoke("CheckNext", 0.3f);
	
		AudioListener.volume = 1;
        // First-run defaults. The Sound key is written twice, so it ends at 0.3, and Music ends at
        // 1.
        if (PlayerPrefs.GetInt("fF") == 0)
        {
            PlayerPrefs.SetInt("fF", 1);
            PlayerPrefs.SetFloat("Sound", 1);
            PlayerPrefs.SetFloat("Music", 1);
            backMusic.volume = 0.5f;

            PlayerPrefs.SetFloat("Sound", 0.3f);
        }

        // The slider shows the stored value divided by 0.4, the inverse of soundVolChanged. For
        // example, the first-run 0.3 shows as 0.75, and a full slider stores 0.4.
        sound.value = PlayerPrefs.GetFloat("Sound") / 0.4f;
        music.value = PlayerPrefs.GetFloat("Music");
		if (PlayerPrefs.GetInt("AutoControl") == 1)
		{
			AutoImage.enabled = true;
			ManualImage.enabled = false;
		}
		else
		{
			AutoImage.enabled = false;
			ManualImage.enabled = true;
		}

        // "Controls" 0 means button control and 1 means steering. Each choice gives the selected
        // option the second sprite of its own pair and the other option the first, in both the
        // options panel and the first-time panel.
        if (PlayerPrefs.GetInt("Controls") == 0)
        {
            steeringControl.sprite =steeringControl1;
            buttonControl.sprite = buttonControl2;
			SteeringImg.sprite = steeringControl1;
			Buttonsimg.sprite = buttonControl2;
			Debug.Log("controls--" + PlayerPrefs.GetInt("Controls"));
		}
        else
        {
            steeringControl.sprite = steeringControl2;
            buttonControl.sprite = buttonControl1;
			SteeringImg.sprite = steeringControl2;
			Buttonsimg.sprite = buttonControl1;
			
			Debug.Log("controls--" + PlayerPrefs.GetInt("Controls"));

		}

        if (PlayerPrefs.GetInt("vibration") == 1)
        {
            vibrationControl.sprite = vibration2;
        }
        else
        {
            vibrationControl.sprite = vibration1;
        }

        // GetComponentsInChildren without arguments skips inactive children.
        levelButtonsImage = buttonsParent.GetComponentsInChildren<Image>();
        levelSelectionButtonsTransitions = buttonsParent.GetComponentsInChildren<ButtonFadeInFadeOut>();

        // A mode button is unlocked either by progress (a completed count above 0) or by a stored
        // MODE flag.
        if (PlayerPrefs.GetInt("classicLevelsCompleted") > 0 || PlayerPrefs.GetInt("MODE2") == 1)
        {
            mode2Lock.gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt("challangingLevelsCompleted") > 0 || PlayerPrefs.GetInt("MODE3") == 1)
        {
            mode3Lock.gameObject.SetActive(false);
        }

        // The three Chinese system languages store LanguageType 1, which switches the static
        // labels here and the unlock messages in modeBttonClick. Every other language stores 0.
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.Chinese)
        {
            PlayerPrefs.SetInt("LanguageType", 1);
            setChineseLanguage();
        }
        else
        {
            PlayerPrefs.SetInt("LanguageType", 0);
        }
		onceload = true;
		// Stops the spinner that Load started before the previous scene change.
		Handheld.StopActivityIndicator();
	}
	/// <summary>
	/// A "Next" value of 1 opens mode selection directly, and the flag is reset so this happens
	/// only once. Otherwise the main panel and camera orbit are shown and the unlock popup is
	/// shrunk away.
	/// </summary>
	void CheckNext()
	{
		if (PlayerPrefs.GetInt("Next") == 1)
		{
			camOrbitPanel.SetActive(false);
			Invoke("showModeSelection", 0.48f);
			PlayerPrefs.SetInt("Next", 0);
		}
		else
		{
			InvokeRepeating("shrinkModeUnlockPanel", 0, 0.001f);
			camOrbitPanel.SetActive(true);
			ScreenFade.Fade(1f, 0f, 0.8f, 0f, true);
			modeSelectionPanel.SetActive(false);
			MainPanel.SetActive(true);
		}
		
    }

    void LoadingScreen()
    {
        MenuStartLoading.SetActive(false);
    }
	void LoadingScreen2()
	{
		MenuStartLoading.SetActive(false);
	}
	void showMenuTransitions()
    {
    }

    /// <summary>
    /// nextPanel is a method name on this component, called by name after 0.27 s.
    /// </summary>
    void hideMenuTransitions(string nextPanel)
    {
        Invoke(nextPanel, 0.27f);
    }

    void showLevelSelectionTransitions()
    {
        levelSelectionPanel.SetActive(true);
    }

    void hideLevelSelectionPanel()
    {
        showMenuTransitions();
        levelSelectionPanel.SetActive(false);
    }
    /// <summary>
    /// The buttons fade out first, and the panel is switched off 0.48 s later so the fade can be
    /// seen.
    /// </summary>
    void hideLevelSelectionTransitions()
    {
        foreach (var i in levelSelectionButtonsTransitions)
        {
            i.fadeOutButton();
        }

        Invoke("hideLevelSelectionPanel", 0.48f);
    }
	/// <summary>
	/// The view moves 0.001 of its width per frame while an arrow is held. The checks run before
	/// each step, so the position can end up just past -0.1 or 0.96.
	/// </summary>
	private void Update()
	{
		if (scrolleft && scrollpanel.horizontalNormalizedPosition >= -0.1f)
			scrollpanel.horizontalNormalizedPosition -= 0.001f;
		if (scrolright && scrollpanel.horizontalNormalizedPosition <= 0.96f)
			scrollpanel.horizontalNormalizedPosition += 0.001f;
	}

	void showModeSelection()
    {
        Invoke("transInBack", .6f);
        ScreenFade.Fade(1f, 0f, 0.8f, 0f, true);
        modeSelectionPanel.SetActive(true);
    }

    /// <summary>
    /// Records the press for good, so the blinking hint stays off on later launches, then opens
    /// mode selection after the 0.48 s camera transition.
    /// </summary>
    public void playClick()
    {
		PlayerPrefs.SetInt("PlayClick", 1);
		BlinkObjScript.enabled = false;
		playButton_Blinking.SetActive(false);
		Analytics.CustomEvent("MenuPlayBtn_click");
        camOrbitPanel.SetActive(false);
        Invoke("showModeSelection", .48f);
    }
    public void backToPlayMenuClick()
    {
        InvokeRepeating("shrinkModeUnlockPanel", 0, .001f);
        camOrbitPanel.SetActive(true);
        ScreenFade.Fade(1f, 0f, 0.8f, 0f, true);
        modeSelectionPanel.SetActive(false);
        MainPanel.SetActive(true);
    }
    void transInBack()
    {
    }

    void showModeSelectionFromLevels()
    {
        Invoke("transInBack", .6f);
        ScreenFade.Fade(1f, 0f, 0.8f, 0f, true);
        modeSelectionPanel.SetActive(true);
    }
    public void backToModeSelectionPanel()
    {
        Invoke("showModeSelectionFromLevels", .48f);
        levelSelectionPanel.SetActive(false);
    }
	public void backToPlayMenuClickFromOptionMenu()
	{
		camOrbitPanel.SetActive(true);
		ScreenFade.Fade(1f, 0f, 0.8f, 0f, true);
		optionPanel.SetActive(false);
		storePanel.SetActive(false);
	}
	void showOptionPanel()
    {
        ScreenFade.Fade(1f, 0f, 0.8f, 0f, true);
        optionPanel.SetActive(true);
    }
    public void optionClick()
    {
        camOrbitPanel.SetActive(false);
        Invoke("showOptionPanel", .48f);
		CcClass.post_show_inter(1, 1L);
	}
    void showStorePanel()
    {
        ScreenFade.Fade(1f, 0f, 0.8f, 0f, true);
        storePanel.SetActive(true);
    }
    public void storeClick()
    {
        camOrbitPanel.SetActive(false);
        Invoke("showStorePanel", .48f);
		CcClass.post_show_inter(1, 1L);
	}
    /// <summary>
    /// Only 40% of the slider range is stored. A slider value of 0.5 saves 0.2.
    /// </summary>
    public void soundVolChanged()
    {
        PlayerPrefs.SetFloat("Sound", sound.value * 0.4f);
    }

    /// <summary>
    /// Music is stored at slider scale and also applied to the menu music at once.
    /// </summary>
    public void musicVolChanged()
    {
        PlayerPrefs.SetFloat("Music", music.value);
        backMusic.volume = music.value;
    }
	public void AutoPD()
	{
		PlayerPrefs.SetInt("AutoControl", 1);
		AutoImage.enabled = true;
		ManualImage.enabled = false;
		Debug.LogError("auto" + PlayerPrefs.GetInt("AutoControl"));
	}
	public void ManualPD()
	{
		PlayerPrefs.SetInt("AutoControl", 0);
		AutoImage.enabled = false;
		ManualImage.enabled = true;
		Debug.LogError("auto" + PlayerPrefs.GetInt("AutoControl"));
	}
	public void buttonControlClicked()
    {
    }

    /// <summary>
    /// Toggles between the two saved values, 0 and 1, and updates only the options-panel sprites;
    /// steeringCtrl and ButtonCtrl update the first-time panel.
    /// </summary>
    public void steeringControlClicked()
    {
        if (PlayerPrefs.GetInt("Controls") == 1)
        {
            PlayerPrefs.SetInt("Controls", 0);
            steeringControl.sprite = steeringControl1;
            buttonControl.sprite = buttonControl2;
        }
        else
        {
            PlayerPrefs.SetInt("Controls", 1);
            steeringControl.sprite = steeringControl2;
            buttonControl.sprite = buttonControl1;
        }
	}
	/// <summary>
	/// Picking a control on the first-time panel saves it, closes the panel and cancels any pending
	/// invoke named firstTimeControlPanelOFF.
	/// </summary>
	public void steeringCtrl()
	{

		PlayerPrefs.SetInt("Controls", 1);
		
		SteeringImg.sprite = steeringControl2;
		Buttonsimg.sprite = buttonControl1;
		FirstTimeControlPanel.SetActive(false);
		CancelInvoke("firstTimeControlPanelOFF");
	}
	public void ButtonCtrl()
	{
		PlayerPrefs.SetInt("Controls", 0);
		SteeringImg.sprite =steeringControl1;
		Buttonsimg.sprite = buttonControl2;
		FirstTimeControlPanel.SetActive(false);
		CancelInvoke("firstTimeControlPanelOFF");

	}
	public void vibrationClicked()
    {
        if(PlayerPrefs.GetInt("vibration") == 0)
        {
            PlayerPrefs.SetInt("vibration", 1);
            vibrationControl.sprite = vibration2;
        }
        else
        {
            PlayerPrefs.SetInt("vibration", 0);
            vibrationControl.sprite = vibration1;
        }
    }

    void apc()
    {
    }



    /// <summary>
    /// Called repeatedly from InvokeRepeating. Each call adds 0.009 per axis until y passes 1, then
    /// the repeat cancels itself. Starting from 0, that takes about 112 calls and ends just above
    /// 1.
    /// </summary>
    void growModeUnlockPanel()
    {
        if (modeUnlockBuyPanel.transform.localScale.y <= 1)
        {
            modeUnlockBuyPanel.transform.localScale += new Vector3(.009f, .009f, .009f);
        }
        else
            CancelInvoke("growModeUnlockPanel");
    }

    /// <summary>
    /// The reverse of growModeUnlockPanel, 0.01 per call. Because the check is "&gt;= 0", the scale
    /// ends just below zero before the repeat stops.
    /// </summary>
    void shrinkModeUnlockPanel()
    {
        if (modeUnlockBuyPanel.transform.localScale.y >= 0)
        {
            modeUnlockBuyPanel.transform.localScale -= new Vector3(.01f, .01f, .01f);
        }
        else
            CancelInvoke("shrinkModeUnlockPanel");
    }

    /// <summary>
    /// n is the mode number: 2 and 3 need progress in the earlier mode, checked by completed count.
    /// A blocked mode shows a message in the saved language that closes itself after 3 s through
    /// modeUnlockOkClick. An open mode asks the levels object to set up level locks for n before
    /// the level panel is shown.
    /// </summary>
    public void modeBttonClick(int n)
    {
        currentModeClicked = n;

        if (n == 2 && PlayerPrefs.GetInt("classicLevelsCompleted") == 0)
        {
            if (PlayerPrefs.GetInt("LanguageType") == 1)
            {
                modeUnlockText.text = "请 玩 第一 10 定期 模式 水平 至 开锁 这个 模式 要么 点击 上 购买 至 开锁";
            }
            else
            {
                modeUnlockText.text = "Please Play First 10 Regular Mode Levels To Unlock This MODE";
            }
            gameObject.transform.localScale = Vector3.zero;
            InvokeRepeating("growModeUnlockPanel", 0, .001f);
            Invoke("modeUnlockOkClick", 3f);
        }
        else if (n == 3 && PlayerPrefs.GetInt("challangingLevelsCompleted") == 0)
        {
            if (PlayerPrefs.GetInt("LanguageType") == 1)
            {
                modeUnlockText.text = "请 玩 第一 20 经典 模式 水平 至 开锁 这个 模式 要么 点击 上 购买 至 开锁";
            }
            else
            {
                modeUnlockText.text = "Please Play First 20 Classic Mode Levels To Unlock This MODE";
            }
            gameObject.transform.localScale = Vector3.zero;
            InvokeRepeating("growModeUnlockPanel", 0, .001f);
            Invoke("modeUnlockOkClick", 3f);
        }
        else
        {
            levels.lockLevel(n);
            ScreenFade.Fade(1f, 0f, 0.8f, 0f, true);
            modeSelectionPanel.SetActive(false);
            Invoke("apc", .5f);
            levelSelectionPanel.SetActive(true);
        }

    }



    /// <summary>
    /// Works out which level was chosen from the name of the selected UI object. The loading
    /// overlay and the native spinner start right away, and the scene loads in sstart after the
    /// buttons fade out.
    /// </summary>
    public void loadLvlByName()
    {
        MenuStartLoading.SetActive(true);
        Invoke("LoadingScreen2", 1f);
        StartCoroutine(Load());
        GameObject clicked = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
    
        if (clicked != null)
        {
            
			Time.timeScale = 1;
            int lvlNum = 0;
            // A button named "5" stores 4 in LevelsPlayed, which is zero-based, and logs
            // "…5_click". If the name does not parse, the stored value is -1.
            int.TryParse(clicked.name, out lvlNum);
            lvlNum--;
            PlayerPrefs.SetInt("LevelsPlayed", lvlNum);
            if (currentModeClicked == 1)
            {
                CustomAnalytics.logDesignEvent("regular" + (lvlNum + 1) + "_click");
            }
            else if (currentModeClicked == 2)
            {
                CustomAnalytics.logDesignEvent("classic" + (lvlNum + 1) + "_click");
            }
            else if (currentModeClicked == 3)
            {
                CustomAnalytics.logDesignEvent("Challenge" + (lvlNum + 1) + "_click");
            }
			
				foreach (var i in levelSelectionButtonsTransitions)
				{
					i.fadeOutButton();
				}

				Invoke("sstart", .48f);
        }
    }
    /// <summary>
    /// Scene build index 2 is loaded on a single frame after the progress panel is switched on.
    /// </summary>
    void sstart()
    {
        levelSelectionPanel.SetActive(false);
        progressPanel.SetActive(true);
        SceneManager.LoadScene(2);
    }

    /// <summary>
    /// Also runs by itself 3 s after a locked mode is clicked, so the popup closes with or without
    /// a tap.
    /// </summary>
    public void modeUnlockOkClick()
    {
        InvokeRepeating("shrinkModeUnlockPanel", 0, 0.001f);
    }

    void setChineseLanguage()
    {
        playTxt.text = "玩";
        removeAdsTxt.text = "移除广告";
        backTxt1.text = "背部";
        backTxt2.text = "背部";
        backTxt3.text = "背部";
        soundTxt.text = "声音";
        musicTxt.text = "音乐";
        controlTxt.text = "控制";
        okTxt.text = "好";
        buyTxt.text = "购买";
    }
	public void privacypolicy()
	{
		Application.OpenURL("https://studio.example/privacy.html");
	}
	public void leftarrowscroll()
	{
		scrolleft = true;
	}
	public void Rightarrowscroll()
	{
		scrolright = true;
	}
	public void Rightcrollup()
    {
		scrolright = false;
	}
	public void leftscrollup()
	{
		scrolleft = false;
	}
	/// <summary>
	/// Hides the rectangle banner now and then every 3 s by starting itself again, for as long as
	/// the coroutine keeps running.
	/// </summary>
	IEnumerator HideBanner_clickMenu()
	{
		
		if (rectangleBannerScriptMenu != null)
		{
			rectangleBannerScriptMenu.HideBanner();
		}
		yield return new WaitForSeconds(3f);
		StartCoroutine(HideBanner_clickMenu());
	}
	public void firebaseEvent(string abc)
	{
		CustomAnalytics.logDesignEvent(abc);
	}
	public void buynods_click()
	{
		if (inappScript != null)
		{
			inappScript.buyads();
		}
	}
	public void buyallmodes_click()
	{
		if (inappScript != null)
		{
			inappScript.buyallmodes();
		}
	}

	public void buyalllevels_click()
	{
		if (inappScript != null)
		{
			inappScript.buyalllevels();
		}
	}

	public void buyunlimitrewind_click()
	{
		if (inappScript != null)
		{
			inappScript.buyUnlimitedRewind();
		}
	}
	public void buyunlimitedtime_click()
	{
		if (inappScript != null)
		{
			inappScript.BuyUnlimitedTimes();
		}
	}
	/// <summary>
	/// Hides each purchase button whose saved flag is 1. The all-levels purchase also hides the
	/// all-modes buttons.
	/// </summary>
	public void CheckInappbtns()
	{
		if (PlayerPrefs.GetInt("NoAdsPurchase") == 1)
		{
			noadsbtn.SetActive(false);
			storenoads.SetActive(false);
		}
		if(PlayerPrefs.GetInt("ALLLevelsDB") == 1)
		{
			unlockalllevels.SetActive(false);
			storeunlockalllevels.SetActive(false);
			unlockallmodes.SetActive(false);
			storeunlockallmods.SetActive(false);
		}
		if (PlayerPrefs.GetInt("ALLModesDB") == 1)
        {
			unlockallmodes.SetActive(false);
			storeunlockallmods.SetActive(false);
		}

		if (PlayerPrefs.GetInt("buyunlimitedrewindsDB") == 1)
		{
			storeunlimitedrewinds.SetActive(false);
		}
		if (PlayerPrefs.GetInt("buyunlimittimeDB") == 1)
		{
			storeunlimitedtime.SetActive(false);
		}
	}
    /// <summary>
    /// Stops every pending Invoke and InvokeRepeating on this component, including the grow and
    /// shrink loops and delayed panel switches.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
	}
	/// <summary>
	/// Starts the native activity indicator before a scene change; Start stops it once the menu
	/// loads again.
	/// </summary>
	IEnumerator Load()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedSmall);
		Handheld.StartActivityIndicator(); 
		yield return new WaitForSeconds(0);
	}
}
