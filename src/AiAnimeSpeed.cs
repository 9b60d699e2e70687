/*
 * Gives each idle creature a random idle animation speed, start time and uniform size once, then
 * removes itself.
 */
using UnityEngine;

public class AiAnimeSpeed : MonoBehaviour
{
	void Start() 
	{
		animation["idle"].speed = Random.Range(0.4f, 0.6f);
		
		animation["idle"].time = Random.Range(0.0f, 10.0f);
		
		float fScale = Random.Range(0.8f, 1.5f);
		transform.localScale = new Vector3(fScale, fScale, fScale);
		
		// remove script
		Destroy(this);
	}
	
	void Update() 
	{
	}
} 
