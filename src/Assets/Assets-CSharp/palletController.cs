/*
 * Keeps a static flag, refreshed every frame, for whether the fork is above liftHeight. Also shows
 * or hides arrows by side, so "Front" toggles the arrow named FrontArrow.
 */
using UnityEngine;

public class palletController : MonoBehaviour
{
    public static bool isLifted;
    public GameObject forkCamera;
    public GameObject[] arrows;
    public float liftHeight = 0.1f;

    void Update()
    {
        isLifted = forkOperations.getForkHeight() > liftHeight;
    }

    public void showArrow(string side)
    {
        setArrow(side, true);
    }

    public void hideArrow(string side)
    {
        setArrow(side, false);
    }

    void setArrow(string side, bool show)
    {
        foreach (GameObject arrow in arrows)
        {
            if (arrow.name == side + "Arrow")
                arrow.SetActive(show);
        }
    }
}
