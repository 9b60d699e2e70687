/*
 * Puts the player on the coaster. Init disables the CharacterController, moves the rider object
 * (_trsfSammy) to the wagon transform and places this object above the rider's neck. After
 * StartRace, Update pulls the rider toward the wagon and turns it to face along the wagon's up
 * axis. It then banks the rider by how much its heading changed sideways and copies the rider's
 * rotation to this object. Before the race, only the neck position is followed. Kill turns the
 * CharacterController back on.
 */
using UnityEngine;

public class AiRollerCoaster : MonoBehaviour
{
	//Local variables
	private Vector3 	vLookAt;
	private Transform 	trsfWagon;
	private Transform 	trsfSammy;
	private Transform 	trsfSammyNeck;
	private float 		fOffSet;
	private Vector3 	vPrevDir;
	private float 		fAngleZ;
	private bool 		bRaceStarted;
	private CharacterController characterController;
	
	// Use this for initialization
	void Start () 
	{
		bRaceStarted = false;
	}
	
	public void Init(Transform _trsfWagon, Transform _trsfSammy, Transform _trsfSammyNeck)
	{

		trsfWagon 			= _trsfWagon;
		trsfSammy 			= _trsfSammy;
		trsfSammyNeck		= _trsfSammyNeck;
		
		if(characterController == null)
		{
			characterController = GetComponent<CharacterController>();
		}
		characterController.enabled = false;
		
		trsfSammy.position = trsfWagon.position;
		// Aims the rider's forward along the wagon's up vector, matching the orientation Update
		// keeps during the race.
		trsfSammy.LookAt(trsfSammy.position + trsfWagon.up);
		
		// The offset is 0.25 plus half the player's height plus its Y offset; StartRace swaps the
		// 0.25 for 0.12. For example, a height of 1 and an offset of 0 give 0.75 here and 0.62
		// once the race starts.
		fOffSet				= 0.25f + (GetComponent<AiPlayer>().GetSize().y * 0.5f) + GetComponent<AiPlayer>().GetYOffSet();
		Vector3 pos = trsfSammyNeck.position;
		pos += transform.up * fOffSet;
		transform.position = pos;
		transform.rotation = trsfSammy.rotation; 
		vPrevDir = transform.forward;
		fAngleZ = 0f;
	}	
	
	public void StartRace()
	{
		fOffSet				= (GetComponent<AiPlayer>().GetSize().y * 0.5f) + 0.12f + GetComponent<AiPlayer>().GetYOffSet();
		bRaceStarted = true;
		
		animation.CrossFade("coaster");
		animation["coaster"].speed = 1f;
		
		trsfSammy.animation.CrossFade("run");
		trsfSammy.animation["run"].speed = 1f;
	}
	
	public void Kill()
	{
		CharacterController chrController = GetComponent<CharacterController>();
		chrController.enabled = true;
	}
	
	void Update () 
	{	
		if(bRaceStarted == true)
		{
			trsfSammy.position = Vector3.Lerp(trsfSammy.position, trsfWagon.position, Time.smoothDeltaTime * 5);
			trsfSammy.LookAt(	Vector3.Lerp(trsfSammy.position + trsfSammy.forward, trsfSammy.position + trsfWagon.up*10, Time.smoothDeltaTime * 3));
	
			Vector3 currentDir = trsfSammy.forward;
			
			// Bank target is the sideways part of the heading change times 1000, eased in over
			// time. For example, a change of 0.01 along this object's right axis targets about 10
			// degrees of roll.
			fAngleZ = Mathf.Lerp(fAngleZ, Vector3.Dot(vPrevDir - currentDir, transform.right) * 1000f, Time.smoothDeltaTime);
			
			// LookAt rebuilt the rotation just above, so the roll is applied fresh each frame
			// instead of piling up.
			trsfSammy.Rotate(0, 0, fAngleZ, Space.Self);
			
			vPrevDir = trsfSammy.forward;
			
			Vector3 pos = trsfSammyNeck.position;
			pos += transform.up * fOffSet;
			transform.position = pos;
			transform.rotation = trsfSammy.rotation; 
		}
		else
		{
			Vector3 pos = trsfSammyNeck.position;
			pos += transform.up * fOffSet;
			transform.position = pos;
		}
	}
	
}
