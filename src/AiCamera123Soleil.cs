/*
 * Drives a camera with a delegate state machine stepped in LateUpdate. Awake sets the Idle entry
 * so LateUpdate has a delegate before Init runs. Init sets the intro pose and stores the game
 * pose, and GameBegin then eases the camera towards the game pose. LookAtLooser does nothing each
 * frame, so the camera stays where it is.
 */
using UnityEngine;

public class AiCamera123Soleil : MonoBehaviour {

	// DELEGATE
	private delegate void FState();
	
	private Transform trsfPlayer;
	
	// FSM VAR.
	private FState StateMethod;
	
	// POSITION
	private Transform trsfCameraGamePos;
		
	private void Awake()	{
		StateMethod = new FState(EnterIdle);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void Init(Transform _trsfPlayer, Transform _trsfCameraIntro, Transform _trsfCameraGame)	{
		trsfPlayer = _trsfPlayer;
		transform.position = _trsfCameraIntro.position;
		transform.rotation = _trsfCameraIntro.rotation;
		trsfCameraGamePos = _trsfCameraGame;
	}
	
	public void GameBegin()	{
		SetModeFollow(trsfPlayer);
	}
	
	// Update is called once per frame
	void LateUpdate () {
		StateMethod();
	}
	
	public void SetModeFollow(Transform _trsf)	{
		trsfPlayer = _trsf;
		StateMethod = new FState(EnterFollowPlayer);
		// The entry method is invoked at once, so the new state is in place on this same frame.
		StateMethod();
	}
	
	public void SetModeLookAtLooser(Transform _trsf)	{
		trsfPlayer = _trsf;
		StateMethod = new FState(EnterLookAtLooser);
		StateMethod();
	}
	
	// =========== ENTRY
	
	private void EnterIdle()	{
		StateMethod = new FState(Idle);
	}
	
	private void EnterFollowPlayer()	{
		StateMethod = new FState(FollowPlayer);
	}
	
	private void EnterLookAtLooser()	{
		StateMethod = new FState(LookAtLooser);
	}
	
	// STATES
	private void Idle()	{
		
	}
	
	private void FollowPlayer()	{
		// Each frame the camera covers smoothDeltaTime * 3 of the remaining gap to the game pose,
		// which is about 5% at 60 fps.
		transform.position = Vector3.Lerp(transform.position, trsfCameraGamePos.position, Time.smoothDeltaTime * 3);
	}
	
	private void LookAtLooser()	{
	}
}
