/*
 * Acts as a chase camera for the tube course. Init sizes the follow offsets from the player's
 * size, adds a trigger box on the "Bonus" layer with a gravity-free Rigidbody, and places the
 * camera. Once StartRace has run, LateUpdate puts the camera behind and above the player each
 * frame and copies the player's rotation. Shake adds a short random jitter. Any pickup that enters
 * the camera's trigger is removed through DestroyBonus.
 */
using UnityEngine;

public class AiCameraCourseTube : MonoBehaviour 
{
	private Transform trsfPlayer;
	private Transform trsfWagon;
	private float fZDistance;
	private float fYDistance;
	private float fShake;
	private bool bRaceStarted;
	
	void Start()
	{
		bRaceStarted = false;
		fShake = 0.0f;
	}
	void ComputeDistanceFollow()
	{
		Vector3 v3Size = trsfPlayer.GetComponent<AiPlayer>().GetSize();
		// Example: size.y 0.03 gives 0.12, and size.y 0.1 gives 0.4, which is clamped to 0.195.
		// Size.z 0.02 gives 0.2, which is raised to the 0.43 minimum.
		fYDistance = Mathf.Clamp(v3Size.y * 4, 0, 0.195f);
		fZDistance = Mathf.Clamp(v3Size.z * 10, 0.43f, 1);
	}
	
	public void Setup(Transform _trsfPlayer, AiCourseTube _scrptCourseTube, GAME_CourseTube _scrptGameCourseTube)
	{
		trsfPlayer = _trsfPlayer;
	}
	
	public void Init()
	{
		BoxCollider bCol = gameObject.AddComponent<BoxCollider>();
		bCol.size = new Vector3(8f, 4, 1);
		bCol.center = new Vector3(0, 0.0f, -1f);
		gameObject.layer = LayerMask.NameToLayer("Bonus");
		bCol.isTrigger = true;
		Rigidbody rBody = gameObject.AddComponent<Rigidbody>();
		rBody.useGravity = false;


		ComputeDistanceFollow();
		transform.position = trsfPlayer.position - trsfPlayer.forward * fZDistance + trsfPlayer.up * fYDistance;
		transform.LookAt(trsfPlayer.position + trsfPlayer.forward * fZDistance);
	}
	void OnTriggerEnter(Collider other)
	{
		AiBonusCourseTube scrptBonus = other.gameObject.GetComponent<AiBonusCourseTube>();
		if(scrptBonus != null)
		{
			scrptBonus.DestroyBonus();
		}
	}
	
	public void StartRace()
	{
		bRaceStarted = true;
	}
	
	public void Shake()
	{
		fShake = 0.6f;
	}
	
	void LateUpdate()
	{
		// This skips while timeScale is 0, so the camera freezes while the game is paused.
		if(bRaceStarted && Time.timeScale != 0.0f)
		{
			transform.position = trsfPlayer.position - trsfPlayer.forward * fZDistance + trsfPlayer.up * fYDistance;
			transform.rotation = trsfPlayer.rotation;
			
			// Rotation is reset from the player just above, so the jitter of up to ±2 degrees per
			// axis never accumulates. It lasts about 0.6 seconds of scaled time after Shake.
			if(fShake > 0)
			{
				fShake -= Time.deltaTime;
				transform.Rotate(Random.Range(-2.0f, 2.0f), Random.Range(-2.0f, 2.0f), Random.Range(-2.0f, 2.0f));
			}
		}
		
	}
	
}
