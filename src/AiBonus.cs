/*
 * A bonus pickup run by a small state machine: Update calls whatever StateMethod holds, and each
 * Enter method only installs its loop method. Setup must come before GoToCamera or Hit, since it
 * supplies the camera, particles, game and bonus manager they use. GoToCamera parks the pickup in
 * front of the camera and spins it; Hit reports its type through the callback and destroys it.
 */
using UnityEngine;

public class AiBonus : MonoBehaviour
{	
	delegate void FState();
	FState		StateMethod;
	Transform	trsfCurTransform;

	Statics.FunctionDelegateBonus		callBack;

	public int			iBonusType = 0;
	LANROREX_Bonus 			scrptLanrorexBonus;
	
	Transform			trsfCamera;
	LANROREX_Particles		scrptParticles;
	LANROREX_Game			scrptGame;
	
	public bool			bReady;
	
	void Start() 
	{
		trsfCurTransform = transform;

		// set start state
		StateMethod = EnterIdle;
	}
	
	void Update() 
	{
		StateMethod();  // state machine
	}
	
	public void Setup(Statics.FunctionDelegateBonus _callBack, int _iBonusType, LANROREX_Bonus _scrptLanrorexBonus, Transform	_trsfCamera, LANROREX_Particles _scrptParticles, LANROREX_Game _scrptGame)
	{
		trsfCurTransform = transform;

		iBonusType = _iBonusType;
		scrptGame = _scrptGame;

		scrptLanrorexBonus = _scrptLanrorexBonus;
		callBack = _callBack;
		
		trsfCamera = _trsfCamera;
		scrptParticles = _scrptParticles;
		trsfCurTransform.parent = null;

		// set start state
		StateMethod = EnterIdle;
		// Calling once runs EnterIdle at once, switching to Idle without waiting for the next
		// frame.
		StateMethod();
	}
	
	public void Hit()
	{
		trsfCurTransform.parent = null;
		
		// set start state
		StateMethod = EnterIdle;
		StateMethod();
		
		if (callBack != null)
		{
			callBack(iBonusType);
		}
		
		DestroyGenericBonus();
	}
	
	/// <summary>
	/// add to camera
	/// </summary>
	public void GoToCamera()
	{
		trsfCurTransform.parent = null;
		
		scrptGame.SetCurBonus(this);
		scrptGame.scrptVariables.scrptSound.PlayBonus();
		
		trsfCurTransform.localScale = new Vector3(0.06f, 0.06f, 0.06f);
		trsfCurTransform.rotation = trsfCamera.rotation; 
		
		// Offsets in camera space, 0.30 forward, 0.11 down and 0.17 right, put it in the lower
		// right of view.
		trsfCurTransform.position = trsfCamera.position + trsfCamera.forward * 0.30f;
		trsfCurTransform.position -= trsfCamera.up * 0.11f;
		trsfCurTransform.position += trsfCamera.right * 0.17f;

		// Parenting after placing keeps this pose fixed relative to the camera as it moves.
		trsfCurTransform.parent = trsfCamera;
		
		Transform	trsfParticle1 = (Transform)Object.Instantiate(scrptParticles.trsfParticleHitSmall, trsfCurTransform.position, Quaternion.identity);
		trsfParticle1.parent = trsfCurTransform;
		
		StateMethod = EnterCameraMode;
	}
	
	public void DestroyGenericBonus()
	{
		scrptLanrorexBonus.BonusIsDestroyed(transform);
		
		Destroy(gameObject);
	}
	
	public void Reset()
	{
		transform.parent = null;
		StateMethod = EnterIdle;
		StateMethod();
		
		gameObject.active = false;
	}
	
	#region STATES
	// IDLE
	void EnterIdle()
	{
		StateMethod = Idle;
	}
	void Idle()
	{
	}
	
	// CAMERA MODE
	void EnterCameraMode()
	{
		// bReady becomes true only here, once the bonus is held at the camera.
		bReady = true;
		StateMethod = CameraMode;
	}
	void CameraMode()
	{
		// Spins 40 degrees per second around its own up axis.
		trsfCurTransform.Rotate(0.0f, Time.smoothDeltaTime * 40.0f, 0.0f, Space.Self);
	}
	#endregion
} 
