/*
 * Acts as a drop zone: the first pallet that stays in it with the fork lowered is delivered once
 * and completes the level.
 */
using UnityEngine;

public class palletsManager : MonoBehaviour
{
    public string warehouseno;
    bool delivered;

    void OnTriggerStay(Collider col)
    {
        if (!delivered && col.tag == "Pallet" && !palletController.isLifted)
        {
            delivered = true;
            levelManager.lvlManager.packageDelivered();
            levelManager.lvlManager.levelcomplete();
        }
    }
}
