/*
 * Drives a forklift's fork: joystick input or the public button handlers set one of four motion
 * flags, and FixedUpdate moves the fork up or down, or slides its two arms along local z, by one
 * step per physics tick until a limit is reached. Start reads PlayerPrefs to pick a level number
 * and starting fork height, and switches help objects for those levels. Ground contact clears the
 * flags and blocks motion until contact ends or a delayed moveFork lifts the block. Touching the
 * rotating circles reparents this object to them.
 */
using UnityEngine;
using UnityEngine.UI;
using CnControls;
using UnityEngine.SceneManagement;


public class forkOperations : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so other scripts can use it before Start has set the private forkOp.
	/// </summary>
	public static forkOperations Static;

	public GameObject joystick,controllerBtn,raceBtnHelp,handDown;
	public bool level2Help;
	public Text controlsText;
    public Transform fork;
    public Transform forkRightArm;
    public Transform forkLeftArm;
    [Header("Controls Booleans")]
    public bool forkCanMove = true;
    [Header("Fork Sound")]
    public AudioSource forkSound;
    [Header("Fork Extreme Values")]
    public float min;
    public float max;
    public float upDownRate;
    /// <summary>
    /// Arm spread counter in steps, kept between -10 and 40; each step shifts each arm 0.00008 on
    /// z, so the full 50-step span moves each arm 0.004.
    /// </summary>
    public int x;
    [Header("Rotating Circles Transform")]
    public Transform circle1;
    public Transform circle2;
    /// <summary>
    /// Set only by ground contact; moveFork lifts the block only while this is true.
    /// </summary>
    bool forkstoppedDueToCollision;
    /// <summary>
    /// Read each FixedUpdate; if several are set, down wins over up, then ExpandClicked, then
    /// InwardClicked.
    /// </summary>
    public bool downButtonClicked, upButtonClicked, ExpandClicked, InwardClicked;
    float yval = -0.04799932f;
    static forkOperations forkOp;

    /// <summary>
    /// Stays 0 unless currentMode is 1, where LevelsPlayed 0 to 3 map to 1 to 4.
    /// </summary>
    public static int lvlNumber;
	// Use this for initialization
	void Awake()
	{
		Static = this;
	}
	void Start ()
	{
        forkOp = this;
        // Every run starts from this height; the level branches below may override it.
        fork.transform.localPosition = new Vector3(fork.transform.localPosition.x, yval, fork.transform.localPosition.z);
        lvlNumber = 0;
        if (PlayerPrefs.GetInt("currentMode") == 1 && PlayerPrefs.GetInt("LevelsPlayed") == 0)
        {
            lvlNumber=1;
            controllerBtn.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("currentMode") == 1 && PlayerPrefs.GetInt("LevelsPlayed") == 1)
        {
            lvlNumber = 2;
            controllerBtn.SetActive(false);
            // Level 2 begins with the fork raised and switches the camera two seconds later.
            fork.transform.localPosition = new Vector3(fork.transform.localPosition.x, 1.2f, fork.transform.localPosition.z);
            Invoke("CamChangeLevel2", 2f);
        }
        else if (PlayerPrefs.GetInt("currentMode") == 1 && PlayerPrefs.GetInt("LevelsPlayed") == 2)
        {
            lvlNumber = 3;
            raceBtnHelp.SetActive(true);
            fork.transform.localPosition = new Vector3(fork.transform.localPosition.x, -0.9629986f, fork.transform.localPosition.z);
        }
        else if (PlayerPrefs.GetInt("currentMode") == 1 && PlayerPrefs.GetInt("LevelsPlayed") == 3)
        {
            lvlNumber = 4;
            raceBtnHelp.SetActive(true);
            fork.transform.localPosition = new Vector3(fork.transform.localPosition.x, -0.9629986f, fork.transform.localPosition.z);
        }
		level2Help = false;
    }
    public void CamChangeLevel2()
    {
        handDown.SetActive(true);
        cameraAdjuster.Static.camNumber = 1;
        cameraAdjuster.Static.changeCamera();
    }
    /// <summary>
    /// Reads through forkOp, which Start sets, so a call before Start throws a
    /// NullReferenceException.
    /// </summary>
    public static float getForkHeight()
    {
        return forkOp.fork.transform.localPosition.y;
    }
    private void FixedUpdate()
    {
        if (joystick)
        {
            // An axis counts only at 0.5 or more while the other stays strictly inside ±0.5, so
            // diagonal input such as Vertical -0.7 with Horizontal 0.6 falls to the release
            // branch.
            if (CnInputManager.GetAxis("Vertical") <= -0.5f && CnInputManager.GetAxis("Horizontal") < 0.5f && CnInputManager.GetAxis("Horizontal") > -0.5f)
            {
                downPressedDown();
            }
            else if (CnInputManager.GetAxis("Vertical") >= 0.5f && CnInputManager.GetAxis("Horizontal") < 0.5f && CnInputManager.GetAxis("Horizontal") > -0.5f)
            {
                upPressedDown();
            }
            else if (CnInputManager.GetAxis("Horizontal") <= -0.5f && CnInputManager.GetAxis("Vertical") < 0.5f && CnInputManager.GetAxis("Vertical") > -0.5f)
            {
                // Left calls expandPressedDown, which sets InwardClicked; right calls
                // inwardPressedDown, which sets ExpandClicked.
                expandPressedDown();
            }
            else if (CnInputManager.GetAxis("Horizontal") >= 0.5f && CnInputManager.GetAxis("Vertical") < 0.5f && CnInputManager.GetAxis("Vertical") > -0.5f)
            {
                inwardPressedDown();
            }
            else
            {
                if (upButtonClicked)
                    upPressedUp();
                if (downButtonClicked)
                    downPressedUp();
                inwardPressedUp();
                expandPressedUp();
            }
        }
        if (forkCanMove)
        {
            if (downButtonClicked)
            {
                // The limit is tested before the step, so the fork can end up to one upDownRate
                // past min: with min -1 and rate 0.1, y -0.95 becomes -1.05, and the next tick
                // clears the flag.
                if (fork.localPosition.y > min)
                {
                    fork.transform.localPosition = new Vector3(fork.transform.localPosition.x, fork.transform.localPosition.y - upDownRate, fork.transform.localPosition.z);
                }
                else
                {
                    downButtonClicked = false;
                    forkSound.Stop();
                }
            }
            else if (upButtonClicked)
            {
                if (fork.localPosition.y < max)
                    fork.transform.localPosition = new Vector3(fork.transform.localPosition.x, fork.transform.localPosition.y + upDownRate, fork.transform.localPosition.z);
                else
                {
                    upButtonClicked = false;
                    forkSound.Stop();
                }
            }
            else if (ExpandClicked)
            {
                x++;
                // x is raised before the test, so from 40 it reaches 41, is clamped back and the
                // arms stay put; the last move happens on the step that reaches 40.
                if (x > 40)
                {
                    x = 40;
                    ExpandClicked = false;
                    forkSound.Stop();
                }
                else
                {
                    forkRightArm.localPosition = forkRightArm.localPosition + new Vector3(0, 0, 0.00008f);
                    forkLeftArm.localPosition = forkLeftArm.localPosition + new Vector3(0, 0, -0.00008f);
                }
            }
            else if (InwardClicked)
            {
                x--;
                if (x < -10)
                {
                    x = -10;
                    InwardClicked = false;
                    forkSound.Stop();
                }
                else
                {
                    forkRightArm.localPosition = forkRightArm.localPosition + new Vector3(0, 0, -0.00008f);
                    forkLeftArm.localPosition = forkLeftArm.localPosition + new Vector3(0, 0, 0.00008f);
                }
            }
        }
        else
        {
            // A block drops every pending flag, so the fork does not resume by itself when motion
            // is re-enabled.
            if (downButtonClicked || upButtonClicked || ExpandClicked || InwardClicked)
            {
                downButtonClicked = upButtonClicked = ExpandClicked = InwardClicked = false;
                forkSound.Stop();
            }
            // IsInvoking keeps a single pending moveFork while blocked.
            if (forkstoppedDueToCollision == true && forkCanMove == false && !IsInvoking("moveFork"))
                Invoke("moveFork", 1f);
        }
    }
    void moveFork()
    {
        // With no arguments this cancels every pending Invoke on this component, including a
        // pending CamChangeLevel2.
        CancelInvoke();
        if (forkstoppedDueToCollision == true && forkCanMove == false)
        {
            forkCanMove = true;
            forkstoppedDueToCollision = false;
        }
    }
    void OnCollisionStay(Collision col)
    {
        // This fires each physics step while touching, so ground contact keeps renewing the block
        // and a re-enable from moveFork lasts only until the next contact report.
        if (col.gameObject.tag == "Ground")
        {
            forkCanMove = false;
            forkstoppedDueToCollision = true;
        }
        else if (col.gameObject.name == "circle1")
        {
            transform.parent = circle1;
        }
        else if (col.gameObject.name.EndsWith("le2"))
        {
            transform.parent = circle2;
        }
    }
    void OnCollisionExit(Collision col)
    {
        if (col.gameObject.tag == "Ground")
        {
            forkCanMove = true;
            forkstoppedDueToCollision = false;
        }
        else if (col.gameObject.name.EndsWith("circle1") || col.gameObject.name.EndsWith("le2"))
            transform.parent = null;
    }

    public void downPressedDown()
    {
        downButtonClicked = true;
        upButtonClicked = false;
        // Sound and label change only when the clip is idle, so holding the control does not
        // restart it each tick.
        if (!forkSound.isPlaying)
        {
            forkSound.Play();
            controlsText.text = string.Empty;
            controlsText.text = "下";
        }
        // Runs once, guarded by level2Help: the first time the fork goes below -0.95 in level 2,
        // the hand hint hides and the control and race help objects appear.
        if (lvlNumber == 2 && fork.transform.localPosition.y < -0.95f && !level2Help)
        {
            level2Help = true;
            handDown.SetActive(false);
            controllerBtn.SetActive(true);
            raceBtnHelp.SetActive(true);
            print("heeeeeeeeeeeeeee");
        }
    }
	public void downPressedUp()
    {
        downButtonClicked = false;
        if (forkSound.isPlaying)
        {
            controlsText.text = string.Empty;
            forkSound.Stop();
        }
    }
	public void upPressedDown()
    {
        downButtonClicked = false;
        upButtonClicked = true;
        if (!forkSound.isPlaying)
        {
            forkSound.Play();
            controlsText.text = string.Empty;
            controlsText.text = "上";
        }
    }
	public void upPressedUp()
    {
        upButtonClicked = false;
        if (forkSound.isPlaying)
        {
            controlsText.text = string.Empty;
            forkSound.Stop();
        }
    }
	public void expandPressedDown()
    {
        // Clearing all four first leaves only one motion flag set.
        downButtonClicked = upButtonClicked = ExpandClicked = InwardClicked = false;
        InwardClicked = true;
        if (!forkSound.isPlaying)
        {
            forkSound.Play();
            controlsText.text = string.Empty;
            controlsText.text = "收缩";
        }
    }
	public void expandPressedUp()
    {
        // Clears all four flags, so releasing an arm control also stops any vertical motion.
        downButtonClicked = upButtonClicked = ExpandClicked = InwardClicked = false;
        if (forkSound.isPlaying)
        {
            controlsText.text = string.Empty;
            forkSound.Stop();
        }
    }
	public void inwardPressedDown()
    {
        downButtonClicked = upButtonClicked = ExpandClicked = InwardClicked =  false;
        ExpandClicked = true;
        if (!forkSound.isPlaying)
        {
            forkSound.Play();
            controlsText.text = string.Empty;
            controlsText.text = "张开";
        }
    }
	public void inwardPressedUp()
    {
        downButtonClicked = upButtonClicked = ExpandClicked = InwardClicked =  false;
        if (forkSound.isPlaying)
        {
            forkSound.Stop();
            controlsText.text = string.Empty;
        }
    }
}
