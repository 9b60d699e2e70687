/*
 * A physics box runs a delegate state machine that FixedUpdate ticks. Idle and Fall swap as the
 * rigidbody wakes and sleeps. A trigger entry (explode) or BreakBox (break) ends the box. A plain
 * box calls EnemyWon(false) on the game and spawns a copy of the explode prefab that is destroyed
 * after one second. A bonus box spawns a hit particle and calls the callback set through
 * SetupBonus. Either way the box is then frozen, hidden and loses its collider, and ReInit puts it
 * back at its saved start pose. Setup, and SetupBonus for bonus boxes, must run before the box can
 * explode.
 */
using UnityEngine;

public class AiCaisse : MonoBehaviour {
	
	public bool bBonus;
	
	public Transform trsfExplodeBox;
	public Transform trsfExplodeBoxToInstantiate;
	
	private GAME_LancePierre scrptGameLancePierre;
	
	private float fYSpeed;
	private float fTimerCheckFall;
	
	private delegate void FState();
	FState StateMethod;
	
	// init pos
	private Vector3 vInitPos;
	private Quaternion qInitRotation;
	
	// callBack
	private Statics.FunctionDelegateBonus callBack;
	
	// bonus type
	public int iBonusType;
	
	// Use this for initialization
	void Start () {
		
		// save the pos and rotation
		vInitPos = transform.position;
		qInitRotation = transform.rotation;
		
		// The body may only fall asleep once it is slower than 0.3, and the Idle and Fall states
		// switch on that sleep flag.
		rigidbody.sleepVelocity = 0.3f;
		
		StateMethod = EnterIdle;
	}
	
	public void ReInit()
	{
		// This undoes the kinematic freeze that the explode states apply, then puts the body to
		// sleep at its start pose with its renderer and collider back on.
		rigidbody.isKinematic = false;
		rigidbody.velocity = new Vector3(0,0,0);
		rigidbody.Sleep();
		
		transform.position = vInitPos;
		transform.rotation = qInitRotation;
		
		renderer.enabled = true;
		collider.enabled = true;
	}
	
	public void Setup(GAME_LancePierre _scrptGameLancePierre)
	{
		scrptGameLancePierre = _scrptGameLancePierre;
	}
	
	public void SetBoxExplodedToInstantiate(Transform _trsf)
	{
		trsfExplodeBoxToInstantiate = _trsf;
	}
	
	private void BonusExplode()
	{
		Transform trsf = Instantiate(scrptGameLancePierre.scrptVariables.scrptParticles.trsfParticleHitBig, transform.position, Quaternion.identity) as Transform;
		
		// iBonusType tells the game which bonus this box carries. SetupBonus must have stored a
		// callback before a bonus box explodes.
		callBack(iBonusType);
		
	}
	
	// //////////////////////////////
	// FixedUpdate
	// //////////////////////////////
	void FixedUpdate()
	{
		StateMethod();
	}
	
	// -------------------	
	// 0 ------- ENTER IDLE
	void EnterIdle()
	{
		StateMethod = Idle;
	}
	// -------------------	
	// 0 --------------Idle
	void Idle()
	{		
		if(!rigidbody.IsSleeping()){
			
			StateMethod = EnterFall;
		}
	}
	
	// -------------------	
	//  ------ ENTER FALL
	void EnterFall()
	{
		// reset la variable de fall et release fall
		fTimerCheckFall = 0.0f;
		fYSpeed = rigidbody.velocity.y;
		
		StateMethod = Fall;
	}
	// -------------------	
	// -------------------Fall
	void Fall()
	{
		// check fall
		if(!rigidbody.IsSleeping()){
		}
		else{
			
			StateMethod = EnterIdle;
		}
	}
	
	// -------------------
	// ------ ENTER EXPLODE
	//
	void EnterExplode()
	{
		if(!bBonus){
			scrptGameLancePierre.EnemyWon(false);
			// The copy comes from the prefab given through SetBoxExplodedToInstantiate and is
			// destroyed one second later.
			trsfExplodeBox = Instantiate(trsfExplodeBoxToInstantiate) as Transform;
			trsfExplodeBox.position = transform.position;
			Destroy(trsfExplodeBox.gameObject, 1.0f);
		}
		else{
			BonusExplode();
		}
		
		rigidbody.velocity = new Vector3(0,0,0);
		rigidbody.isKinematic = true;
		
		renderer.enabled = false;
		collider.enabled = false;
		
		rigidbody.Sleep();
		
		StateMethod = Explode;
	}
	
	// setup the bonus
	public void SetupBonus(Statics.FunctionDelegateBonus _callBack)
	{
		callBack = _callBack;
	}
	//
	//-------------------
	// ---->>>>> EXPLODE
	void Explode()
	{
		if(trsfExplodeBox != null){
			
		}
		
		fYSpeed = rigidbody.velocity.y;
	}
	//
	// -------------------
	// ------ ENTER BREAK
	//
	void EnterBreak()
	{
		if(!bBonus){
			scrptGameLancePierre.EnemyWon(false);
			trsfExplodeBox = Instantiate(trsfExplodeBoxToInstantiate) as Transform;
			trsfExplodeBox.position = transform.position;
			// This is the only step where breaking differs from exploding: the spawned copy plays
			// its "break" animation.
			trsfExplodeBox.animation.Play("break");
			Destroy(trsfExplodeBox.gameObject, 1.0f);
		}
		else{
			BonusExplode();
		}
		
		rigidbody.velocity = new Vector3(0,0,0);
		rigidbody.isKinematic = true;
		
		renderer.enabled = false;
		collider.enabled = false;
		
		rigidbody.Sleep();
		
		StateMethod = Explode;
	}
	
	//
	//-------------------
	// -----> BREAK
	void Break()
	{
		
	}
	public void BreakBox()
	{
		// This only queues the state, so EnterBreak runs on the next FixedUpdate.
		StateMethod = EnterBreak;
	}
	
	//
	//-------------------
	//
	void OnTriggerEnter(Collider other)
	{
		StateMethod = EnterExplode;
		// The enter state runs at once, so the box hides and loses its collider on this same
		// trigger and cannot fire a second one.
		StateMethod();
	}
}
