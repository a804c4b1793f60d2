/*
 * Turns a horizontal drag on this UI element into one camera step. Drag deltas are summed into
 * dragVal. 0.12 s after the drag begins, the sign of dragVal picks increaseCameraPos or
 * deccreaseCameraPos, unless the drag has already ended and reset the state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class myTouchCameraChanger : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    float startVal = 0, endVal = 0, sumVal = 0;

    public float dragVal;

    public bool isTweaking;

    public cameraAdjuster camera;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnEndDrag(PointerEventData eventData)
    {
        isTweaking = false;

        startVal = endVal = sumVal = dragVal = 0;

    }



    public void OnBeginDrag(PointerEventData eventData)
    {
        isTweaking = true;

        startVal = eventData.delta.x;

        CancelInvoke();
        Invoke("checkForDragTimeAndChangeCamera", 0.12f);
    }



    public void OnDrag(PointerEventData eventData)
    {
        sumVal += eventData.delta.x;

        if (sumVal > 250 || sumVal < 250)
            sumVal = Mathf.Clamp(sumVal, -50, 50);

        // Only the sign is used later: a sum of 30 gives 1, and a sum of 0 picks
        // deccreaseCameraPos.
        dragVal = Mathf.Clamp(sumVal, -1, 1);
    }




    void checkForDragTimeAndChangeCamera()
    {
        CancelInvoke();

        if (isTweaking)
        {
            if (dragVal > 0)
        		camera.increaseCameraPos();
            else camera.deccreaseCameraPos();
        }
    }
}
