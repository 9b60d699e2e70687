/*
 * A camera behaviour whose delegate state, ticked in FixedUpdate, is chosen by ModeIdle,
 * ModeLookAt and ModeFollow. Setup must run first because it sets the first state. It snaps the
 * camera target to its initial position and parents trsfVisee under this camera so it moves with
 * it. LookAt turns the camera to face the target on every step. Follow eases both the camera's aim
 * and its position toward the target.
 */
using UnityEngine;

public class AiCameraLancePierre : MonoBehaviour {
	
	public Transform trsfCameraTarget;
	public Transform trsfCameraTargetInit; // garde la position initiale de la camera target (le mieux test uniquement)
	
	private delegate void FState();
	FState StateMethod;
	
	private Transform trsfTarget;
	private Transform trsfVisee;
	
	private bool bMobile;
	
	private Transform trsfCurTransform;
	
	private float fTranslateY;
	private float fTranslateX;
	
	private Vector3 vInit;
	
	private bool bTranslateMode;
	
	// Use this for initialization
	void Start () {
	
		trsfCurTransform = this.transform;
		
	}
	
	public void Setup(bool _bMobile, Transform _trsfCameraTarget, Transform _trsfCameraTargetInit, Transform _trsfVisee, Transform _trsfTarget)
	{
		StateMethod = EnterIdle;
		
		bMobile = _bMobile;
		
		trsfCameraTarget = _trsfCameraTarget;
		
		trsfCameraTargetInit = _trsfCameraTargetInit;
		trsfCameraTarget.position =  trsfCameraTargetInit.position;
		
		fTranslateY = 0;
		
		vInit = trsfCameraTargetInit.position;
		
		trsfVisee = _trsfVisee;
		trsfVisee.parent = transform;
		
		trsfTarget = _trsfTarget;
	}
	
	private void ComputeDistanceCameraTarget()
	{
		
	}
	
	// change state to look at
	public void ModeLookAt()
	{
		StateMethod = EnterLookAt;
		// Each Mode method runs its enter state straight away. EnterIdle also runs Idle
		// immediately. EnterLookAt and EnterFollow only swap the delegate, so their first real
		// step comes on the next FixedUpdate.
		StateMethod();
	}
	
	// change state to idle
	public void ModeIdle()
	{
		StateMethod = EnterIdle;
		StateMethod();
	}
	
	// follow 
	public void ModeFollow()
	{
		StateMethod = EnterFollow;
		StateMethod();
	}
	//
	//FIXED UPDATE
	//
	void FixedUpdate () {
	
		StateMethod();
	}
	
	//
	// ------ IDLE
	//
	// ..... Enter idle	
	void EnterIdle()
	{
		StateMethod = Idle;
		StateMethod();
	}
	
	// ..... Idle
	void Idle()
	{
		
	}
	
	//
	// ------ LookAt	
	//
	// ..... EnterLookAt
	void EnterLookAt()
	{
		StateMethod = LookAt;	
	}
	
	// ..... LookAt
	void LookAt()
	{
		transform.LookAt(trsfTarget);
	}
	
	//
	// ------Follow	
	//
	// ..... EnterFollow
	void EnterFollow()
	{
		StateMethod = Follow;	
	}
	
	// ..... Follow
	void Follow()
	{
		// The aim point starts one unit in front of the camera and moves toward the target by
		// deltaTime*5 of the gap. At a 0.02 s step that is 10% per step. The target's up vector is
		// used as the camera's up.
		trsfCurTransform.LookAt(Vector3.Lerp(trsfCurTransform.position + trsfCurTransform.forward, trsfTarget.position, Time.deltaTime * 5), trsfTarget.up);
		
		// The camera eases toward a spot 2 units along the target's forward and 0.5 units along
		// its up, by smoothDeltaTime*7 of the remaining distance each step.
		trsfCurTransform.position = Vector3.Lerp(trsfCurTransform.position, trsfTarget.position + trsfTarget.forward * 2.0f + trsfTarget.up * 0.5f, Time.smoothDeltaTime * 7);
		
	}
}
