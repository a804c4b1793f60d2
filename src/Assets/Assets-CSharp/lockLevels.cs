using UnityEngine;
using UnityEngine.UI;

public class lockLevels : MonoBehaviour
{
    public GameObject buttonsParent;
    public Button[] levelButtons;
    public Button[] lockedButtons;
    public Button lockButton;
    public mainMenu menu;

    void Start()
    {
        levelButtons = buttonsParent.GetComponentsInChildren<Button>();
        // Sized to match, so index i always pairs a clone with its real button.
        lockedButtons = new Button[levelButtons.Length];
        createLockedButtons();
    }


    void createLockedButtons()
    {

        for (int i = 0; i < levelButtons.Length; i++)
        {
            RectTransform savedRect = levelButtons[i].GetComponent<RectTransform>();
            Button lockedButton = Instantiate(lockButton, Vector3.zero, Quaternion.identity);
            lockedButtons[i] = lockedButton;
            lockedButton.gameObject.name = levelButtons[i].gameObject.name + "(Clone)";
            RectTransform rect = lockedButton.GetComponent<RectTransform>();
            lockedButton.GetComponentInChildren<Text>().text = (i + 1) + "";
            rect.SetParent(levelButtons[i].transform.parent);
            rect.position = savedRect.position;
            rect.localScale = savedRect.localScale;
            rect.anchorMin = levelButtons[i].GetComponent<RectTransform>().anchorMin;
            rect.anchorMax = levelButtons[i].GetComponent<RectTransform>().anchorMax;
            // Zero offsets stretch the clone to fill the copied anchors exactly.
            rect.offsetMin = new Vector2(0, 0);
            rect.offsetMax = new Vector2(0, 0);
            levelButtons[i].gameObject.SetActive(false);
        }

    }
    public void lockLevel(int curMode)
    {
        PlayerPrefs.SetInt("currentMode", curMode);
        int levelsCompleted = 0;
        switch (curMode)
        {
            case 1:
                // Only mode 1 adds one, so the next level is playable: 2 completed shows 3
                // buttons. A missing key reads 0. An unknown mode keeps 0, leaving every level
                // locked.
                levelsCompleted = PlayerPrefs.GetInt("regularLevelsCompleted") + 1;
                break;
            case 2:
                levelsCompleted = PlayerPrefs.GetInt("classicLevelsCompleted");
                break;
            case 3:
                levelsCompleted = PlayerPrefs.GetInt("challangingLevelsCompleted");
                break;
            default:
                break;
        }
        // Relocking everything first stops buttons from a previous mode staying unlocked.
        for (int i = 0; i < levelButtons.Length; i++)
        {
            levelButtons[i].gameObject.SetActive(false);
            lockedButtons[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < levelsCompleted; i++)
        {
            // Counts larger than the button array are ignored rather than indexing past it.
            if (i < levelButtons.Length)
            {
                levelButtons[i].gameObject.SetActive(true);
                lockedButtons[i].gameObject.SetActive(false);
            }
        }
    }
}
