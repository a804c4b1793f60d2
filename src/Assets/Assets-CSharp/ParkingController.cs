/*
 * Records this object's position each fixed step and handles crashes. The hit effect appears at
 * the contact point, then either a rewind returns the object to the oldest kept position or the
 * level fails.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParkingController : MonoBehaviour
{
    public GameObject hitEffect;
    public int rewindFrames = 100;
    Queue<Vector3> positions = new Queue<Vector3>();

    void FixedUpdate()
    {
        positions.Enqueue(transform.position);
        if (positions.Count > rewindFrames)
            positions.Dequeue();
    }

    public void ObjectCollided(Vector3 point)
    {
        hitEffect.transform.position = point;
        hitEffect.SetActive(true);
        if (GameControllerParking.rewind.useRewind())
        {
            transform.position = positions.Peek();
        }
        else
        {
            levelManager.lvlManager.levelFailed();
        }
    }
}
