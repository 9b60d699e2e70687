/*
 * Positions a camera around the player using a delegate state machine run from LateUpdate. Start
 * measures the player, derives the follow distances and enters a behind-and-above follow state;
 * other states fly the camera in, orbit the player or hold still. Each state may swap StateMethod
 * to its successor, usually an Enter method that sets things up once and then hands over.
 * PlayerBoost changes the target distance and blend speed that Follow eases toward. ChangeMode
 * lets other code switch between idle and follow and show or hide a particle bubble kept in front
 * of the lens.
 */
using UnityEngine;

public class AiCamera : MonoBehaviour
{
	public LANROREX_Variables 	scrptVariables;
	public Transform trsfParticleBubbleToInstiate;
	private Transform trsfParticleBubble;
	
	public bool 	bReady = false;
	
	private float fZDistance;
	private float fYDistance;
	private float fZDstDistance;
	
	private float fInitDistance;
	private float fFactorDistance;
	
	private Vector3 vCamPos;
	
	private float fSmooth = 0;

	private delegate void FState ();
	private FState StateMethod = null ;
	
	private Vector3 		vInterpolatePos;
	
	private AiPlayer scprtPlayer;
	
	private Transform 		trsfPlayer = null ;
	
	
	public float[] tLayersCullDistances;
	
	private void Start ()
	{
		// The instantiated copy, not the assigned prefab, is what UpdateParticleBubble moves.
		trsfParticleBubble = (Instantiate(trsfParticleBubbleToInstiate.gameObject) as GameObject).transform;
		
		trsfPlayer = ( scrptVariables.GetScprtPlayer () ).transform ;
			
		fSmooth = 0;
		bReady = true;
		
		
		// trsfPlayer must be set first, because ComputeDistanceFollow reads this component.
		scprtPlayer = trsfPlayer.GetComponent <AiPlayer> (); 
		
		ComputeDistanceFollow ();
		
		StateMethod = EnterFollow;
	}
	
	
	public void PlayerBoost(bool _b)
	{
		if (_b)
		{
			// Boosting doubles the target distance and raises the easing factor. For example, an
			// initial distance of 0.5 gives a target of 1.0 at factor 4, and turning boost off
			// returns to 0.5 at factor 2.
			fZDstDistance = fInitDistance * 2.0f;
			fFactorDistance = 4.0f;
		}
		else
		{
			fZDstDistance = fInitDistance;
			fFactorDistance = 2.0f;
		}
	}
		
		
	private void ComputeDistanceFollow ()
	{	
		scprtPlayer.ComputeSize ();
		
		Vector3 vSize = scprtPlayer.GetSize ();
		
		fYDistance = vSize.y * 3.0f;
		
		// Depth scales with player size but stays within 0.3 to 1.0: a size z of 0.1 gives 0.7,
		// while 0.2 gives 1.4, clamped to 1.0.
		fZDistance = Mathf.Clamp ( vSize.z * 7.0f , 0.3f, 1.0f );
		
		fZDstDistance = fZDistance;
		fInitDistance = fZDistance;
		
		// Factor 1 applies until PlayerBoost first runs.
		fFactorDistance = 1.0f;
	}
		
		
	public void StartFollow()
	{
		StateMethod = EnterFollow;		
	}
		
	
	private void UpdateParticleBubble()
	{
		trsfParticleBubble.position = transform.position + transform.forward*2.0f;
		trsfParticleBubble.LookAt( trsfParticleBubble.position + transform.forward);
	}
	
	
	
	//============================ Main Update ===========================================================
	private void LateUpdate ()	
	{
		// While time is paused no state runs, so the camera holds its pose.
		if ( Time.timeScale != 0.0f)
			StateMethod ();
	}
	
	
	//============================ States ================================================================
	private void EnterIntro ()
	{
		StateMethod = Intro;
		StateMethod ();
	}
	private void Intro ()
	{
		Vector3 vCamNewPos = transform.position;
		Vector3 vDestPos = trsfPlayer.position;
		
		// The target lies ahead of the player (plus forward), so the camera ends up facing it.
		vCamNewPos = vDestPos + trsfPlayer.forward.normalized * fZDistance  + trsfPlayer.up.normalized * fYDistance;
	
		// Lerping by deltaTime covers a fraction of the remaining gap each frame, which eases the
		// camera out.
		vCamPos = Vector3.Lerp ( transform.position , vCamNewPos , Time.deltaTime );
		
		transform.position = vCamPos;
		
		transform.LookAt (  trsfPlayer.position );
		
		vCamPos = vCamPos - vCamNewPos;
		// Once within one unit (squared distance below 1), the orbit phase begins.
		if ( vCamPos.sqrMagnitude < 1.0f)
		{
			StateMethod = EnterIntroRotate;
		}
	}
	
	
	private void EnterIntroRotate ()
	{
		fSmooth = 0.0f;
	
		StateMethod = IntroRotate;
		StateMethod ();
	}
	private void IntroRotate ()
	{
		// Orbit speed ramps up by 50 degrees per second each second, capped at 80 degrees per
		// second.
		fSmooth = Mathf.Clamp ( fSmooth + Time.deltaTime * 50.0f , 0.0f , 80.0f);
		transform.RotateAround ( trsfPlayer.position , Vector3.up , fSmooth * Time.deltaTime);
		
		// check if done.
		float fDot = Vector3.Dot ( transform.forward.normalized , trsfPlayer.forward );
		
		// The orbit ends once the camera looks nearly along the player's facing, within about 14
		// degrees.
		if ( fDot > 0.97f )
		{
			fSmooth = 0.0f;
			vCamPos = transform.position;
			bReady = true;
			
			StateMethod = EnterIdle;
		}
	}
	
	
	private void EnterFollow ()
	{
		StateMethod = Follow;
		// Snaps straight to the follow spot so that Follow starts without a sweep.
		transform.position = trsfPlayer.position - trsfPlayer.forward * fZDistance  + trsfPlayer.up * fYDistance  ;
		transform.LookAt ( trsfPlayer.position + trsfPlayer.forward + trsfPlayer.up*0.2f);
		
	}
	private void Follow ()
	{
		if ( trsfPlayer != null)
		{
			// Eases the current depth toward the boost-dependent target.
			fZDistance = Mathf.Lerp ( fZDistance , fZDstDistance, Time.smoothDeltaTime * fFactorDistance );
			
			transform.position = trsfPlayer.position - trsfPlayer.forward * fZDistance  + trsfPlayer.up * fYDistance  ;
			
			vInterpolatePos = transform.position;
			
			transform.position =  Vector3.Lerp ( vInterpolatePos ,  trsfPlayer.position - trsfPlayer.forward * fZDistance  + trsfPlayer.up * fYDistance , Time.smoothDeltaTime * 5.0f) ;
						
			// The aim blends from a point just ahead of the current view toward slightly above the
			// player, which smooths turns.
			transform.LookAt ( Vector3.Lerp ( vInterpolatePos + transform.forward , vInterpolatePos  + (trsfPlayer.position - vInterpolatePos) + trsfPlayer.up * 0.1f , Time.smoothDeltaTime * 8.0f) );
			
			UpdateParticleBubble ();
		}
	}

	
	private void EnterIdle ()
	{
		StateMethod = Idle;
	}
	private void Idle ()
	{
		UpdateParticleBubble ();
	}
	
	public void ChangeMode (string _sMode )
	{
		// Running Idle once refreshes the bubble before the switch; an unknown mode leaves the
		// camera in Idle.
		StateMethod = Idle;
		
		StateMethod ();
		
		switch ( _sMode)
		{
		case "idle":
			trsfParticleBubble.gameObject.active = true;
			StateMethod = Idle;
			StateMethod ();
			break;
		case "follow":
			// Clears any boost so the distance eases back to its initial value.
			PlayerBoost ( false );
			trsfParticleBubble.gameObject.active = true;
			// Goes to Follow directly rather than through EnterFollow, so the camera is not
			// snapped.
			StateMethod = Follow  ;
			StateMethod ();
			break;
		case "idlenoparticle":
			trsfParticleBubble.gameObject.active = false;
			StateMethod = Idle  ;
			StateMethod ();
			break;
		
		default:
			break;
		}
		
		
	}
	
	
	
}
