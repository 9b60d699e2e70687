/*
 * Drives the opponent paddle through physics. Once GameBegin has been called, each FixedUpdate
 * pulls the rigidbody toward the puck's position projected onto the segment between two points.
 * The pull is scaled by a reaction factor that randomly drops and then recovers, and by a
 * slow-down set by Chocke. Setup has to supply the puck, the two points and the sound before play.
 * ReInit sends the paddle straight back to play after a goal.
 */
using UnityEngine;

public class AiEnemyPalais : MonoBehaviour 
{
	public Transform 				trsfParticleChocke;
	
	private Transform				trsfPalais;
	private Transform				trsfPoint1;
	private Transform				trsfPoint2;
	private AiPalais				scrptPalais;
	
	private LANROREX_Sound				scrptSound;
	
	private delegate void FState();
	/// <summary>
	/// Holds the behaviour for the current physics step; the Enter methods only swap it, so the new
	/// state's body runs from the next step.
	/// </summary>
	private FState					StateMethod;
	
	// Vector affiche le vecteur accessible
	private Vector3						vProjection;
	// Point de depart de la projection
	private Vector3						vPoint;
	
	private float						fForce;
	
	private float 						fSkill;
	private float						fSkillTimer;
	private float						fSkillTimerDst;
	private float 						fSkillLowerTimer;
	private float						fSkillLower;
	
	private float						fMaxLengh;
	
	private float						fRedColor;

	private float						fMovementAccuracy;

	private bool						bReady;
	
	private float						fChokeTimer;
	private float						fChokeTimerMax;
	
	private float						fChoke;
	
	void Start() 
	{
		trsfParticleChocke.gameObject.active = false;
		fChokeTimer = 0;
		fChokeTimerMax = 5;
		fChoke = 1;
		// Caches the start point, the unit direction from trsfPoint1 toward trsfPoint2 and the
		// segment length, which GetPalaisPositionProjection reads.
		SetupProjection();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void Chocke()
	{
		// Keeps the slow-down active for fChokeTimerMax seconds, 5 by default; UpdateChoke counts
		// it down.
		fChokeTimer = fChokeTimerMax;
		trsfParticleChocke.gameObject.active = true;	
	}
	
	/// <summary>
	/// Setups the projection.
	/// </summary>
	private void SetupProjection()
	{
		// Controle du point de depart
		vPoint = trsfPoint2.position;
		// Controle du vecteur de la contrainte
		vProjection = trsfPoint2.position - trsfPoint1.position;
		// Controle de la longueur maximum
		fMaxLengh = vProjection.magnitude;
		// On normalisse le vecteur de la contrainte
		vProjection = vProjection.normalized;
	}
	
	public void Setup(AiPalais _scrptPalais,Transform _trsfPoint1,Transform _trsfPoint2,LANROREX_Sound _scrptSound)
	{
		scrptSound = _scrptSound;
		trsfParticleChocke.gameObject.active = false;
		fChokeTimer = 0;
		bReady = false;
		rigidbody.velocity = new Vector3(0,0,0);
		fSkillLower = 1;
		fSkillTimerDst = 1;
		fSkill = 0.8f;
		fRedColor = 0;
		fForce = 800;
		scrptPalais = _scrptPalais;
		trsfPalais = scrptPalais.transform;
		trsfPoint1 = _trsfPoint1;
		trsfPoint2 = _trsfPoint2;
		renderer.material.color = new Color(1,1,1,1);
		// Starts in the wait state, so the paddle stays still until GameBegin sets bReady.
		StateMethod = this.EnterWait;
	}
	
	public void DeactivateParticles()
	{
		foreach(Transform child in transform)
		{
			child.gameObject.active = false;
		}
	}
	
	public void ReInit()
	{
		rigidbody.velocity = new Vector3(0,0,0);
		fForce = 800;
		renderer.material.color = new Color(1,1,1,1);
		// Unlike Setup, this skips waiting and goes straight to play, leaving bReady and the choke
		// timer as they were.
		StateMethod = this.EnterPlay;
	}
	
	public void GameBegin()
	{bReady = true;
	}
	
	private Vector3 GetPalaisPositionProjection()
	{
		Vector3 vRetVal = trsfPalais.position;
		// On recupure le point de depart de la projection
		vRetVal = trsfPoint2.position - vRetVal;
		// On ramene sur le vecteur
		float fLengh = Mathf.Clamp( Vector3.Dot(vProjection,vRetVal), 0, fMaxLengh);
		// Ensuite on recalcule le point par rapport au point de depart
		vRetVal = vPoint + (vProjection * -fLengh);

		return vRetVal;
	}
	
	
	private void UpdateSkill()
	{
		fSkillTimer -= Time.deltaTime;
		if(fSkillTimer < 0)
		{
			fSkillTimer = fSkillTimerDst;
			// Each second (fSkillTimerDst), with probability 0.8, the reaction factor drops to
			// 0.1. It then climbs by 0.5 per second and reaches full strength after about 1.8
			// seconds.
			if(Random.value < fSkill)
			{
				fSkillLowerTimer = 0.1f;
			}
		}
		
		fSkillLowerTimer += Time.deltaTime * 0.5f;
		if(fSkillLowerTimer > 1)
		{
			fSkillLower = 1;
		}
		else
		{
			fSkillLower = fSkillLowerTimer;
		}
	}
	
	private void GoToPosition(Vector3 _vPos)
	{
		// The force grows with distance, like a spring: a 0.5 unit gap at full skill gives 400,
		// and choke cuts that to 40.
		rigidbody.AddForce((_vPos - transform.position) * fForce * fSkillLower * fChoke, ForceMode.Force);
	}
	
	private void UpdateColor()
	{
		// Fades the red tint back to white at one unit per second, so a hit's 0.7 takes 0.7
		// seconds.
		fRedColor = Mathf.Clamp(fRedColor - Time.deltaTime,0,1);
		renderer.material.color = new Color(1,1 - fRedColor,1 - fRedColor,1);
	}
	
	private void UpdateChoke()
	{
		// While the timer runs, the pull drops to 10 percent; when it expires the particles hide,
		// and full force returns on the next step.
		if(fChokeTimer > 0)
		{
			fChoke = 0.1f;
			fChokeTimer -= Time.deltaTime;
			if(fChokeTimer <= 0)
			{
				trsfParticleChocke.gameObject.active = false;
			}
		}
		else
		{
			fChoke = 1;
		}
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		if(collision.rigidbody != null)
		{
			fRedColor = 0.7f;
			scrptSound.PlayPaletBoingPlayer();
		}
	}
	
	void FixedUpdate () 
	{
		// StateMethod must already be assigned by Setup or ReInit, since calling a null delegate
		// throws.
		StateMethod();
	}
	
	private void EnterWait()
	{
		StateMethod = this.Wait;
	}
	private void Wait()
	{
		if(bReady)
		{
			StateMethod = this.EnterPlay;
			// Runs EnterPlay in this same step, so Play begins on the next step.
			StateMethod();
		}
	}
	
	private void EnterPlay()
	{
		StateMethod = this.Play;
	}
	private void Play()
	{
		GoToPosition(GetPalaisPositionProjection());
		UpdateColor();
		UpdateSkill();
		UpdateChoke();
	}
}
