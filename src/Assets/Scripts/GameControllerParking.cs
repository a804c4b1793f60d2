/*
 * Counts rewinds against a limit that allowReward raises by one. With a limit of 1, the first
 * useRewind returns true and the next returns false.
 */
using UnityEngine;

public class GameControllerParking : MonoBehaviour
{
    public static GameControllerParking rewind;
    public int RewindCountLimit;
    public int rewindsUsed;

    void Awake()
    {
        rewind = this;
    }

    public bool useRewind()
    {
        if (rewindsUsed >= RewindCountLimit)
            return false;
        rewindsUsed++;
        print("Rewind " + rewindsUsed + " of " + RewindCountLimit);
        return true;
    }

    public void allowReward()
    {
        RewindCountLimit++;
    }
}
