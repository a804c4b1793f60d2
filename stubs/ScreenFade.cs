// Stand-in for the screen fade: fading the screen is the renderer's work, so the fade is only logged.
using UnityEngine;

public static class ScreenFade
{
    public static void Fade(float from, float to, float duration, float delay, bool unscaled) =>
        Debug.Log("ScreenFade " + from + " to " + to + " in " + duration + " s");
}
