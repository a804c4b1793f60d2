/*
 * Turns the pallet to match an entering object that has forkOperations while auto-align is on. An
 * AutoControl pref of 1 switches auto-align on at Start.
 */
using UnityEngine;

public class paletPOs : MonoBehaviour
{
    public bool autoAlign;

    void Start()
    {
        autoAlign = PlayerPrefs.GetInt("AutoControl") == 1;
    }

    public void Auto()
    {
        autoAlign = true;
    }

    public void Manual()
    {
        autoAlign = false;
    }

    void OnTriggerEnter(Collider col)
    {
        if (autoAlign && col.GetComponent<forkOperations>() != null)
            transform.rotation = col.transform.rotation;
    }
}
