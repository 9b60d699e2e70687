/*
 * Handles a hittable chest or a loose coin. A coin adds one money and vanishes at once. A chest
 * opens, pays out coins at intervals for a random time, plays its open animation backward and then
 * destroys itself. States advance through StateMethod from Update, and SetScrptVariable must be
 * called before any money is added.
 */
using System;
using UnityEngine;

public class AiCoffre : MonoBehaviour
{
	private delegate void FState ();
	private FState StateMethod = null ;
	
	private float fTimer;
	private float fTimer2;
	
	public GameObject 	goParticleToInstantiate;
	
	public bool bPiece;
	
	
	private LANROREX_Variables 	scrptVariables ;
	private Vector3 vPiecePos;
	
	private void Start ()
	{
		vPiecePos = transform.position + new Vector3 ( 0.0f , 5.0f , 0.0f) ;
	}
	
	private void Update ()
	{
		// No state runs until Hit starts one.
		if ( StateMethod != null )
			StateMethod ();
	}
	
	
	public void SetScrptVariable( LANROREX_Variables _scrptVariables )
	{
		scrptVariables = _scrptVariables;
	}
	public void Hit ()
	{
		if (!bPiece)
		{
			// The integer Range excludes its max, so the payout lasts 1, 2 or 3 seconds.
			fTimer = ( UnityEngine.Random.Range ( 1 , 4 ) );
			
			transform.gameObject.layer = LayerMask.NameToLayer ( "SmallCullingDistance" );
			
			StateMethod = EnterOpen;
			StateMethod ();
		}
		else
		{
			scrptVariables.GetScriptSavedVariable ().AddMoney ( 1 );
			scrptVariables.scrptPause.RefreshMoney (  );
			//particle
			Instantiate ( goParticleToInstantiate , transform.position , transform.rotation);
			
			Destroy ( gameObject );
		}
	}
	
	
	private void EnterOpen ()
	{
		fTimer2 = 0.0f;
		animation.CrossFade ( "open" );
		StateMethod = Open;
		StateMethod ();
	}
	private void Open ()
	{
		fTimer2 += Time.deltaTime;
		// The chest opens for half a second before coins appear.
		if ( fTimer2 > 0.5f )
		{
			animation.CrossFade ( "pieces" );
			StateMethod = Piece ;
			StateMethod ();
		}
	}
	
	
	private void EnterPiece ()
	{
		fTimer2 = 0.4f;
		
		StateMethod = Piece;
		StateMethod ();
	}
	private void Piece ()
	{
		fTimer -= Time.deltaTime;
		fTimer2 -= Time.deltaTime;
		
		// One coin every 0.4 seconds, spawned 5 units above the chest.
		if ( fTimer2 <= 0.0f)
		{
			fTimer2 = 0.4f;
			
			scrptVariables.GetScriptSavedVariable ().AddMoney ( 1 );
			scrptVariables.scrptPause.RefreshMoney (  );
			//particle
			Instantiate ( goParticleToInstantiate , vPiecePos , transform.rotation);
		}
		
		if ( fTimer <= 0.0f)
		{
			StateMethod = EnterClose;
			StateMethod ();
		}
	}
	
	
	private void EnterClose ()
	{
		fTimer = 1.0f;	
		
		// Starting at the clip's end with speed -1 plays the opening in reverse, closing the lid.
		animation ["open"].time = animation["open"].length;
		animation ["open"].speed = -1;
		animation.CrossFade ( "open" );
		
		StateMethod = Close;
		StateMethod ();
	}
	private void Close ()
	{
		fTimer -= Time.deltaTime;
		
		// After one second of closing, the chest plays a sound, spawns a final particle and
		// removes itself.
		if ( fTimer <= 0.0f)
		{
			scrptVariables.scrptSound.PlayMoney ();
			Instantiate ( goParticleToInstantiate , transform.position + new Vector3 ( 0.0f , 0.6f , 0.0f), transform.rotation);
			Destroy ( gameObject );
		}
	}
	
	private void Idle ()
	{
	}
}
