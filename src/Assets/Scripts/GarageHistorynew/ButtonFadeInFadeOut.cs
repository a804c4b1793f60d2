/*
 * Each frame moves the Image's alpha toward a target by deltaTime over fadeTime, so a full fade
 * takes fadeTime seconds. Enabling sets the target to opaque, and fadeOutButton sets it to
 * transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonFadeInFadeOut : MonoBehaviour
{
    public float fadeTime = 0.4f;
    float targetAlpha = 1f;
    Image image;

    void OnEnable()
    {
        image = GetComponent<Image>();
        targetAlpha = 1f;
    }

    void Update()
    {
        Color color = image.color;
        float step = Time.deltaTime / fadeTime;
        if (color.a < targetAlpha)
            color.a = Mathf.Clamp(color.a + step, 0f, targetAlpha);
        else
            color.a = Mathf.Clamp(color.a - step, targetAlpha, 1f);
        image.color = color;
    }

    public void fadeOutButton()
    {
        targetAlpha = 0f;
    }
}
