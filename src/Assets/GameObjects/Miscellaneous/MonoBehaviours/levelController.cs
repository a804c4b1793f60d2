/*
 * On start, keeps the level object at the index stored in PlayerPrefs LevelsPlayed active, leaves
 * the next one in the scene but inactive, and destroys every other entry of levels.
 */
using UnityEngine;

public class levelController : MonoBehaviour {

    public levelManager lvlManager;
    public int currentLevelNo;
    public GameObject[] levels;
    // Use this for initialization
    void Start ()
    {
        currentLevelNo = PlayerPrefs.GetInt("LevelsPlayed");
        for (int i = 0; i < levels.Length; i++)
        {
            // With LevelsPlayed 2, index 2 is shown, index 3 is hidden, and 0, 1 and 4 onward are
            // destroyed.
            if (i == currentLevelNo || i == currentLevelNo + 1)
            {
                if (i == currentLevelNo)
                {
                    print("I : " + i);
                    levels[i].SetActive(true);
                }
                else if (i == currentLevelNo + 1)
                {
                    levels[i].SetActive(false);
                }
            }
            else
            {
                print("PPPPPPPPPPPPPPP : " + i);
                Destroy(levels[i]);
            }
        }
        print("CurrentLevelNo :" + currentLevelNo);
    }
}
