// Stand-in for Realistic Car Controller's mobile buttons: it keeps the chosen controller (0 buttons, 2 steering wheel).
using UnityEngine;

public class RCC_MobileButtons : MonoBehaviour
{
    public int controller;

    public void ChangeController(int index)
    {
        controller = index;
    }
}
