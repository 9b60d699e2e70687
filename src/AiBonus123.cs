/*
 * Places a small bonus object in front of, below and to the right of a camera, turned like the
 * camera, then spins it about world up at 30 degrees per second; Init must run before Update.
 */
using UnityEngine;

public class AiBonus123 : MonoBehaviour {
	
	private Transform trsfCamera;
	
	private Transform trsfCurTransform;

	private void Start () {
		
	}
	
	public void Init(AiBonus _scrptBonus, Transform _trsfCamera)	{
		trsfCurTransform = transform;
		trsfCurTransform.localScale = new Vector3(0.06f,0.06f, 0.06f);
		trsfCamera = _trsfCamera;
		trsfCurTransform.rotation =  trsfCamera.rotation;
		trsfCurTransform.position = trsfCamera.position + trsfCamera.forward * 0.3f - trsfCamera.up * 0.11f + trsfCamera.right * 0.17f;
	}
	
	private void Update () {
		trsfCurTransform.Rotate(0, Time.smoothDeltaTime * 30, 0, Space.World);
	}
}
