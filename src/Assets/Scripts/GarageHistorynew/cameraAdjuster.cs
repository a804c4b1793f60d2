/*
 * Keeps only the camera position at camNumber active, stepping the index with wraparound; the last
 * awoken instance is kept in Static. With 3 positions, stepping back from 0 gives (0 + 3 - 1) % 3
 * = 2.
 */
using UnityEngine;

public class cameraAdjuster : MonoBehaviour
{
    public static cameraAdjuster Static;
    public int camNumber;
    public GameObject[] cameraPositions;

    void Awake()
    {
        Static = this;
    }

    public void changeCamera()
    {
        for (int i = 0; i < cameraPositions.Length; i++)
        {
            cameraPositions[i].SetActive(i == camNumber);
        }
    }

    public void increaseCameraPos()
    {
        camNumber = (camNumber + 1) % cameraPositions.Length;
        changeCamera();
    }

    public void deccreaseCameraPos()
    {
        camNumber = (camNumber + cameraPositions.Length - 1) % cameraPositions.Length;
        changeCamera();
    }
}
