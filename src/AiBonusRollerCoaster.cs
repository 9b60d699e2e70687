/*
 * Places a spinning target beside a spline transform, optionally bobs it up and down, and removes
 * it seven seconds later or when it is hit. Init sets the start position, stores the per-frame
 * routine in StateMethod and starts the removal timer. When a generic bonus is supplied, Init
 * parents it under this object and hides this object's own skinned mesh. Init has to run before
 * the first Update, which calls StateMethod with no check. DestroyBonus also destroys the attached
 * generic bonus, while Hit sends it to the camera instead.
 */
using UnityEngine;
using System.Collections;

public class AiBonusRollerCoaster : MonoBehaviour 
{
	public Transform 				trsfSpline;
	public GAME_RollerCoaster 		scrptRollerCoaster;
	
	//State
	private delegate void 			FState();
	private FState   				StateMethod;
	
	//Local variables
	private Vector3 				vInitPos;
	private Transform 				trsfCurTransform;
	
	//+++++++++++++++++++MOVEMENT INTERPOLATION+++++++++++++++++
	private float 				fYOffSet;
	private float				fFactor;
	//+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
	
	//Generic Bonus
	public AiBonus 				scrptBonus;
	private Transform			trsfGenericBonus;

	// Use this for initialization
	void Start () 
	{

	}
	
	public void Init(float _fSpeed, bool _bInterpolation, Transform _trsfSpline, AiBonus _scrptBonus, float _fTranslateSpeed)
	{		
		trsfSpline				= _trsfSpline;
		fFactor = _fTranslateSpeed;
		trsfCurTransform 		= transform;
		
		// Each offset is drawn independently in the range -2 to 2 units along the spline's up and
		// right axes, so targets scatter around the track.
		Vector3 vOffSet = trsfSpline.up * Random.Range(-2f, 2f);
		Vector3 vOffSetRight = trsfSpline.right * Random.Range(-2f, 2f);
		 
		if(_bInterpolation == true)
		{
			// The vertical offset is left out here because UpdateInterpolation supplies vertical
			// motion by bobbing around this point.
			trsfCurTransform.position	= trsfSpline.position + vOffSetRight;
			StateMethod 				= new FState(UpdateInterpolation);
		}
		else
		{
			trsfCurTransform.position	= trsfSpline.position + vOffSet + vOffSetRight;
			StateMethod					= new FState(UpdateSimple);
		}
		
		// Anchor point: UpdateInterpolation rebuilds the position from it every frame, so the
		// bobbing never drifts.
		vInitPos					= trsfCurTransform.position;
	
		if(_scrptBonus != null)
		{
			scrptBonus = _scrptBonus;
	
			trsfGenericBonus = scrptBonus.transform;
			trsfGenericBonus.localScale	= new Vector3(1f, 1f, 1f);
			trsfGenericBonus.position = vInitPos;
			// Only the generic bonus stays visible, now at scale 1 and sitting where this target
			// is.
			SkinnedMeshRenderer rdr = 	transform.GetComponentInChildren<SkinnedMeshRenderer>();
			if(rdr != null)
			{
				rdr.enabled 				= false;
			}
			trsfGenericBonus.parent = transform;
		}
			
		
		StartCoroutine("DestroyDelayed");
	}
	
	IEnumerator DestroyDelayed()
	{
		yield return new WaitForSeconds(7f);
		DestroyBonus();
	}
	
	void Update () 
	{
		StateMethod();	
	}

	void UpdateInterpolation()
	{
		trsfCurTransform.Rotate(0f, 200f * Time.smoothDeltaTime, 0f);

		Vector3 vWantedPos 		= vInitPos;
		
		vWantedPos.y			+= fYOffSet;
		// fYOffset ping-pongs between -1.5 and 1.5. Once it reaches a limit, the sign of fFactor
		// flips and the clamp holds it there for that frame. The position uses the offset from the
		// previous frame, so motion lags the value by one frame.
		if(Mathf.Abs(fYOffSet) >= 1.5 )
		{
			fFactor *= -1;
		}
			
		
		fYOffSet = Mathf.Clamp(fYOffSet + Time.smoothDeltaTime * fFactor, -1.5f, 1.5f);
		
		trsfCurTransform.position = vWantedPos;
	}
	
	void UpdateSimple()
	{
		trsfCurTransform.Rotate(0f, 100f * Time.deltaTime, 0f);
	}
	
	#region DESTROY
	public void DestroyBonus()
	{
		if(scrptBonus != null)
		{
			scrptBonus.DestroyGenericBonus();
		}
		Destroy(gameObject);
	}
	
	/// <summary>
	/// The collider is disabled before Destroy because Destroy only takes effect at the end of the
	/// frame. GAME_RollerCoaster.HitBonus casts the same ray again straight away, and that ray must
	/// pass through this target to reach the next one.
	/// </summary>
	public void Hit()
	{
		if(scrptBonus != null)
		{
			scrptBonus.GoToCamera();
		}
		
		collider.enabled = false;
		Destroy(gameObject);
	}
	#endregion
}
