/*
 * Toggles the Image every blinkTime seconds while enabled. Disabling stops the toggling and leaves
 * the image shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkObj : MonoBehaviour
{
    public float blinkTime = 0.25f;
    Image image;

    void OnEnable()
    {
        image = GetComponent<Image>();
        InvokeRepeating("blink", blinkTime, blinkTime);
    }

    void OnDisable()
    {
        CancelInvoke("blink");
        image.enabled = true;
    }

    void blink()
    {
        image.enabled = !image.enabled;
    }
}
