// Stand-in for the billing service: every purchase answers unpaid, so nothing is unlocked and no PlayerPrefs are set.
using UnityEngine;

public class INAPP : MonoBehaviour
{
    public void linkmenu() => Debug.Log("Store: linked to the menu");
    public void linkGm() => Debug.Log("Store: linked to the level");
    public void buyads() => Unpaid("no ads");
    public void buyallmodes() => Unpaid("all modes");
    public void buyalllevels() => Unpaid("all levels");
    public void buyUnlimitedRewind() => Unpaid("unlimited rewinds");
    public void BuyUnlimitedTimes() => Unpaid("unlimited time");
    public void Buypackage1() => Unpaid("package 1");
    public void Buypackage2() => Unpaid("package 2");

    void Unpaid(string item) => Debug.Log("Store: " + item + " not paid");
}
