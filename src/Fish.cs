/*
 * Circles the fish around a point 5 units along world x from its start, about the world up axis at
 * 20 degrees per second, so it completes a lap every 18 seconds.
 */
using UnityEngine;

public class Fish : MonoBehaviour {
	
	private Vector3 vRotateAround;

	// Use this for initialization
	void Start () {
		vRotateAround =  transform.position;
		vRotateAround.x +=5;
	}
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround(vRotateAround, Vector3.up , Time.deltaTime * 20);
	}
}
