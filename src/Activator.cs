/*
 * Shows the child objects only while a collider is inside this trigger.
 */
using UnityEngine;

public class Activator : MonoBehaviour
{
	public float  fActivationDistance = 0;

	void Start() 
	{
		// disable all childs
		transform.gameObject.SetActiveRecursively(false);
		// enable me, because I am parent
		transform.gameObject.active = true;
	}
	
	void Update() 
	{
	}
	
	void OnTriggerEnter(Collider other) 
	{ 
		transform.gameObject.SetActiveRecursively(true);
	}	

	void OnTriggerExit(Collider other) 
	{
		// This also switches the object itself off; re-enabling it lets later trigger entries
		// still arrive.
		transform.gameObject.SetActiveRecursively(false);
		// enable parent
		transform.gameObject.active = true;
	}
} 
