/*
 * Runs one pickup (bonus or malus) on the tube course. Setup picks a per-frame delegate that
 * LateUpdate calls every frame: plain pickups spin about Y, hole maluses roll about Z, and beam
 * maluses stay still. Init arms a single placement relative to the spline transform, done on the
 * next LateUpdate. The four-argument Setup can also attach a generic bonus object as a child, and
 * it starts a 7-second timer that ends in DestroyBonus. Hit is the contact path: it sends any
 * generic bonus to the camera, spawns particles for non-malus pickups and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class AiBonusCourseTube : MonoBehaviour 
{
	public bool bPoutre;
	public bool bHole;
	public bool bMalus;
	
	private Transform trsfSpline;
	private Transform trsfParticleHit;
	/// <summary>
	/// LateUpdate invokes this unconditionally, so a Setup overload must assign it before the first
	/// LateUpdate.
	/// </summary>
	private FState StateMethod;
	private delegate void FState();
	/// <summary>
	/// Set by Init and cleared by the first LateUpdate that sees it, so the placement below happens
	/// once per Init call.
	/// </summary>
	private bool bInit;
	public AiBonus scrptBonus;
	private Transform trsfGenericBonus;
	private Transform trsfCurTransform;
	private GAME_CourseTube scrptGame;
	
	void Awake()
	{

	}
	
	// Use this for initialization
	void Start () 
	{
		trsfCurTransform = transform;
	}
	
	public void Setup(Transform _trsfSpline, Transform _trsfParticleHit)
	{
		trsfCurTransform = transform;
		trsfSpline = _trsfSpline;
		trsfParticleHit = _trsfParticleHit;
		StateMethod = new FState(UpdateSimple);
		StateMethod();
	}
	
	public void Setup(Transform _trsfSpline, Transform _trsfParticleHit, GAME_CourseTube _scrptGame, AiBonus _scrptBonus)
	{
		scrptGame = _scrptGame;
		trsfCurTransform = transform;
		trsfSpline = _trsfSpline;
		trsfParticleHit = _trsfParticleHit;
		
		// The beam flag is tested first, so a malus flagged as both beam and hole gets
		// UpdatePoutre; any non-malus gets UpdateSimple.
		if(bPoutre && bMalus)
			StateMethod = new FState(UpdatePoutre);
		else if(bHole && bMalus)
			StateMethod = new FState(UpdateHole);
		else
			StateMethod = new FState(UpdateSimple);
			
		if(_scrptBonus != null)
		{
			scrptBonus = _scrptBonus;
			trsfGenericBonus = scrptBonus.transform;
			// The generic bonus is shrunk, moved onto the pickup and parented to it so it follows
			// the pickup's motion; the skinned mesh is hidden so only the generic bonus shows.
			trsfGenericBonus.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			trsfGenericBonus.position = trsfCurTransform.position;
			SkinnedMeshRenderer scrptSkinnedMeshRenderer = trsfCurTransform.GetComponentInChildren<SkinnedMeshRenderer>();
			if(scrptSkinnedMeshRenderer != null)
				scrptSkinnedMeshRenderer.enabled = false;
			trsfGenericBonus.parent = trsfCurTransform;
		}
		
		// After 7 seconds the pickup removes itself, unless Destroy has already ended the
		// coroutine along with the object.
		StartCoroutine("DestroyDelayed");
		StateMethod();
	}
	
	IEnumerator DestroyDelayed()
	{
		yield return new WaitForSeconds(7);
		DestroyBonus();
	}
	
	public void DestroyBonus()
	{
		// A pickup with a generic bonus leaves cleanup to that object; other pickups leave the
		// game's malus or bonus list. scrptGame is set only by the four-argument Setup, so these
		// list branches depend on that overload.
		if(scrptBonus != null)
		{
			scrptBonus.DestroyGenericBonus();	
		}
		else if(bMalus)
		{
			scrptGame.RemoveMalus(this);	
		}
		else
		{
			scrptGame.RemoveBonus(this);
		}
		Destroy(gameObject);
	}
	
	public void Init()
	{
		bInit = true;
	}
	
	//UPDATE

	private void UpdateSimple()
	{
		trsfCurTransform.Rotate(0, 100 * Time.deltaTime, 0);
	}
	
	private void UpdatePoutre()
	{
		
	}
	
	private void UpdateHole()
	{
		trsfCurTransform.Rotate(0, 0, 60 * Time.deltaTime, Space.Self);
	}

	void LateUpdate()
	{
		StateMethod();
		if(bInit)
		{
			bInit = false;
			if(bPoutre)
			{
				trsfCurTransform.position = trsfSpline.position;
				trsfCurTransform.rotation = trsfSpline.rotation;
				// The integer Random.Range excludes its upper bound, so the random yaw is 0 to 359
				// degrees.
				trsfCurTransform.Rotate(0, Random.Range(0,360), 0, Space.Self);
			}
			else if(bHole)
			{
				trsfCurTransform.position = trsfSpline.position;
				// Looking along the spline's up makes local Z point along the tube, so the Z roll
				// that follows spins the hole around the tube axis.
				trsfCurTransform.LookAt(transform.position + trsfSpline.up * 10);
				trsfCurTransform.Rotate(0, 0, Random.Range(0,360), Space.Self);
			}
			else
			{
				// Random.Range(0, 2) gives 0 or 1, so each offset is -0.35 or +0.35. Case 0 uses
				// the forward offset only, case 1 the right offset only, and case 2 both, which is
				// a diagonal corner.
				float fX = (Random.Range(0, 2) - 0.5f) * 0.7f;
				float fY = (Random.Range(0, 2) - 0.5f) * 0.7f;
				Vector3 v3UpOffSet = trsfSpline.right * fX;
				Vector3 v3LeftOffSet = trsfSpline.forward * fY;
				int iCase = Random.Range(0, 3);
				if(iCase == 0)			trsfCurTransform.position = trsfSpline.position + v3LeftOffSet;
				else if(iCase == 1)		trsfCurTransform.position = trsfSpline.position + v3UpOffSet;
				else					trsfCurTransform.position = trsfSpline.position + v3UpOffSet + v3LeftOffSet;
			}
		}
	}
	
	public void Hit(Transform _trsf)
	{
		if(scrptBonus != null)
		{
			scrptBonus.GoToCamera();	
		}
		
		if(!bMalus)
		{
			// When a hitter is given, the hit particles are parented to it so they travel with it.
			// With no hitter, a large lightning effect spawns at the pickup's position.
			if(_trsf != null)
			{
				Transform part = (Transform)Instantiate(trsfParticleHit, _trsf.position, Quaternion.identity);
				part.parent = _trsf;
			}
			else
			{
				Transform part = (Transform)Instantiate(scrptGame.scrptVariables.scrptParticles.trsfParticleLightningBig, transform.position, Quaternion.identity);
			}
		}
		else
		{
			
		}
		
		// The collider is disabled first because Destroy takes effect at the end of the frame, and
		// this stops further trigger contacts in the meantime.
		collider.enabled = false;
		Destroy(gameObject);
	}
	
}
