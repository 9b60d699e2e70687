/*
 * Copies the parent's position and rotation each frame, skipping while trsfParent is unset or
 * destroyed.
 */
using UnityEngine;

public class AiFollow : MonoBehaviour
{
	public Transform trsfParent;
	
	private void Start ()
	{
	}
	
	private void Update ()
	{
		if ( trsfParent	)
		{
			transform.position = trsfParent.position;
			transform.rotation = trsfParent.rotation;
		}
			
	}
	
		
}
