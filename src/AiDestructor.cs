/*
 * Destroys its own game object fTimeBeforeDestroy seconds after Start.
 */
using UnityEngine;

public class AiDestructor : MonoBehaviour
{
	public float fTimeBeforeDestroy;
	
	private void Start ()
	{
		Destroy (gameObject , fTimeBeforeDestroy );
	}
	
	private void Update ()
	{
	}
}
