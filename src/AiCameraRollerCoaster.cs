/*
 * Drives the exploration camera during the coaster ride. Init adds a trigger box and a
 * gravity-free rigidbody, then sets the camera behind and above the wagon. After StartRace,
 * LateUpdate eases the camera toward a point behind and above the player, looks ahead of the
 * player and applies a short random shake. A target that reaches the camera's trigger without a
 * generic bonus shakes the camera and costs a life through EnemyWon. Every target that enters the
 * trigger is destroyed.
 */
using UnityEngine;

public class AiCameraRollerCoaster : MonoBehaviour 
{
	public Transform 		trsfPlayer;
	public AiRollerCoaster 	scrptRollerCoaster;
	public GAME_RollerCoaster 	scrptGameRollerCoaster;
	
	//Local variables
	private Transform 		trsfWagon;
	public float 			fZDistance;
	public float 			fYDistance;
	private Vector3 		vShake;
	private float 			fShake;
	private bool 			bRaceStarted;
	
	// Use this for initialization
	void Start () 
	{
		bRaceStarted = false;
	}
	
	void ComputeDistanceFollow()
	{
		Vector3 vSize = trsfPlayer.GetComponent<AiPlayer>().GetSize();
		// The follow distances scale with player size but are clamped. For example, a height of
		// 0.2 gives 0.3, while a height of 0.4 gives 0.6, which is cut to 0.41.
		fYDistance = Mathf.Clamp(vSize.y * 1.5f, 0.2f, 0.41f);
		fZDistance = Mathf.Clamp(vSize.z * 2f, 0.7f, 0.91f);
	
	}
	
	public void Init(Transform _trsfWagon)
	{
		trsfWagon 					= _trsfWagon;
		
		// The box extends from the camera to 1.5 units behind it, so targets the player missed
		// enter it as they pass.
		BoxCollider boxCl 			= gameObject.AddComponent<BoxCollider>();
		boxCl.size 				= new Vector3(8f, 4f, 1f);
		boxCl.center 				= new Vector3(0f, 0f, -1f);
		gameObject.layer			= LayerMask.NameToLayer("Bonus");
		boxCl.isTrigger			= true;
		
		// Unity raises trigger events only when one of the colliding objects has a rigidbody.
		// Gravity is off so the camera does not fall.
		Rigidbody rb 				= gameObject.AddComponent<Rigidbody>();
		rb.useGravity				= false;
		
		ComputeDistanceFollow();
	
		// The starting point uses twice the Z distance and three times the Y distance, which sets
		// the camera farther back and higher than the follow point LateUpdate eases toward.
		transform.position 			= trsfWagon.position - trsfWagon.forward * fZDistance*2 + trsfWagon.up * fYDistance*3;
		transform.LookAt(trsfPlayer.position + trsfPlayer.forward * fZDistance);
	}
	
	public void StartRace()
	{
		bRaceStarted = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		AiBonusRollerCoaster scrptBonus = other.GetComponent<AiBonusRollerCoaster>();
		
		if(scrptBonus != null)
		{
			
			if(scrptBonus.scrptBonus == null)
			{
				Shake();
				scrptGameRollerCoaster.EnemyWon(true, scrptBonus);
			}
			scrptBonus.DestroyBonus();
		}
	}
	
	#region SHAKE WHEN HIT BOMB
	public void Shake()
	{
		fShake =	0.6f;
	}
	#endregion
	
	void LateUpdate () 
	{	
		// A time scale of zero pauses the follow, so the camera does not drift while the game is
		// paused.
		if(bRaceStarted == true && Time.timeScale != 0f)
		{
			transform.position			= Vector3.Lerp(transform.position, (trsfPlayer.position - trsfPlayer.forward * fZDistance) + trsfPlayer.up * fYDistance, Time.smoothDeltaTime * 8);
			transform.LookAt(Vector3.Lerp(transform.position + transform.forward, trsfPlayer.position + (trsfPlayer.up * 0.1f) + trsfPlayer.forward*2, Time.smoothDeltaTime * 4), trsfPlayer.up);
			
			if(fShake > 0f)
			{
				fShake -= Time.deltaTime;
				// A fresh random tilt of up to 2 degrees per axis is applied every frame for about
				// 0.6 seconds after Shake. It is laid on top of the LookAt, which resets the
				// orientation the next frame.
				transform.Rotate(Random.Range(-2f, 2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f));
				
			}
		}
		
	}
}
