/*
 * Opens a shutter once. When the player enters this trigger and the pallet manager's warehouseno
 * matches this object's name, it hides the direction objects and plays the optional sound. It then
 * shrinks the door's z scale step by step, and afterwards destroys this object.
 */
using UnityEngine;

public class openShutter : MonoBehaviour {

	public GameObject[] directionObjects;
	public Transform door;

	public int steps = 95;
	public float currentHeight;
	public float minHeight;
	public float addValue;
	public int currentStep;
	public bool doorOpened;

	public AudioSource audio;
	public palletsManager paletmngrScript;
	// Use this for initialization
	void Start () {
		Invoke("asignpaletscript",3.0f);
		currentHeight = door.localScale.z;
		// Shrink per step: a z scale of 1.0, a minHeight of 0.05 and 95 steps give 0.01 per step.
		addValue = (currentHeight - minHeight) / (steps * 1.0f);
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Player"){
			if(!doorOpened && paletmngrScript.warehouseno==name )
				{
				doorOpened = true;
				foreach(GameObject i in directionObjects)
				{
					i.SetActive(false);
				}
				if (audio != null)
				{
					audio.Play();
				}
				InvokeRepeating("operateDoor",0,0.01f);
			}
		}
	}
	void operateDoor()
	{

		currentStep++;

		door.localScale = door.localScale - new Vector3(0,0,addValue);

		if(currentStep >= steps)
		{
			CancelInvoke();
			Destroy(gameObject);

		}
	}
	void asignpaletscript()
	{
		paletmngrScript = FindObjectOfType<palletsManager>();
	}
}
