/*
 * Reacts to physics contacts on a lifter: hard hits on non-pallet objects go to the
 * ParkingController on this object, while "PalletSides" triggers drive the arrow and fork camera
 * of the palletController two levels up the hierarchy.
 */
using UnityEngine;

public class LifterTriggerWithPallet : MonoBehaviour
{

    void Start()
    {
        // This applies to every object on these two layers, not just this one.
        Physics.IgnoreLayerCollision(16, 15);
    }

    void Update()
    {

    }

    void OnCollisionEnter(Collision col)
    {
        // Stays empty for objects without a parent, so the "Outer" check passes for them.
        string parentname = string.Empty;
        if (col.gameObject.transform.parent)
            parentname = col.gameObject.transform.parent.gameObject.name;
        if (col.gameObject.tag != "Respawn" && parentname != "Outer" && !col.gameObject.name.Contains("Pallet") && col.gameObject.tag != "Pallet")
        {
            float velocity = col.relativeVelocity.magnitude;
            // Only hits faster than 2.5 units per second count, judged on the first contact point;
            // contacts whose own collider name has this prefix are ignored.
            if (velocity > 2.5f && !col.contacts[0].thisCollider.GetComponent<Collider>().gameObject.name.StartsWith("3(Cl"))
                gameObject.GetComponent<ParkingController>().ObjectCollided(col.contacts[0].point);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "PalletSides" && col.gameObject.transform.parent.transform.parent.gameObject.GetComponent<palletController>() != null)
        {
            col.gameObject.transform.parent.transform.parent.gameObject.GetComponent<palletController>().showArrow(col.gameObject.name);
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.tag == "PalletSides" && col.gameObject.transform.parent.transform.parent.gameObject.GetComponent<palletController>() != null)
        {
            // isLifted is static, so one flag is shared by all pallets.
            if (!palletController.isLifted)
                col.gameObject.transform.parent.transform.parent.gameObject.GetComponent<palletController>().forkCamera.SetActive(true);
            else
                col.gameObject.transform.parent.transform.parent.gameObject.GetComponent<palletController>().forkCamera.SetActive(false);

        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "PalletSides" && col.gameObject.transform.parent.transform.parent.gameObject.GetComponent<palletController>() != null)
        {
            // The side's name selects which arrow to hide, matching showArrow on entry.
            col.gameObject.transform.parent.transform.parent.gameObject.GetComponent<palletController>().hideArrow(col.gameObject.name);
            col.gameObject.transform.parent.transform.parent.gameObject.GetComponent<palletController>().forkCamera.SetActive(false);
        }
    }
}
