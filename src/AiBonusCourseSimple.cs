/*
 * Runs one pickup placed on a course spline point. Init places a bonus in one of three lanes. A
 * malus is either placed in a lane the same way or made to slide back and forth across the lane
 * axis. Init can parent a generic AiBonus to the pickup and hide the pickup's own mesh, and it
 * starts a 7-second timer that removes the pickup. Update calls whichever state method Init chose,
 * so Init must run before the first frame's Update, because StateMethod is null until then. Hit
 * spawns a particle effect and destroys the pickup, while DestroyBonus also asks the attached
 * AiBonus to destroy itself.
 */
using System.Collections;
using UnityEngine;

public class AiBonusCourseSimple : MonoBehaviour
{
    public bool bMalus;
    delegate void FState();
    Transform trsfSpline;
    Transform trsfParticleHit;
    Transform trsfParticleHitBig;
    FState StateMethod;
    
    Vector3 vInitPos;
    float fCurOffSet;
    float fCurFactor;
    Vector3 vTranslateAxis;
    Transform trsfCurTransform;
    public AiBonus scrptBonus;
    Transform trsfGenericBonus;
    void Awake()
    {
        
    }
    public void Init(Transform _trsfSpline, Transform _trsfParticleHit,Transform _trsfParticleHitBig, bool _bTranslator, AiBonus _scrptBonus, float _fTranslateSpeed)
    {
		
        trsfCurTransform = transform;
        fCurFactor = _fTranslateSpeed;
        trsfSpline = _trsfSpline;
        trsfParticleHit = _trsfParticleHit;
        trsfParticleHitBig = _trsfParticleHitBig;
        StateMethod = UpdateSimple;
        // Flooring a value in [-2, 2) gives -2, -1, 0 or 1, and the clamp folds -2 into -1. Lane
        // -1 therefore comes up about half the time, and lanes 0 and 1 about a quarter each. For
        // example, -1.7 floors to -2 and clamps to -1, while 1.3 gives 1.
        int iPos=Mathf.Clamp(Mathf.FloorToInt(Random.Range(-2f, 2f)),-1,1);
		if (!bMalus)
        {
            SkinnedMeshRenderer renderer = GetComponentInChildren<SkinnedMeshRenderer>(); ;
            switch (iPos)
            {
                case -1:
                    // The side lanes are tinted through renderer.material, which gives this pickup
                    // its own material instance; lane 0 keeps its color.
                    renderer.material.color = new Color(0, 1, 0, 1);
                    break;
                case 0:
                    break;
                case 1:
                    renderer.material.color = new Color(1, 0, 1, 1);
                    break;
            } 
			
			
			// The lane offset is one unit along the spline's right axis, so the lanes sit at -1, 0
			// and +1 units from the spline point.
			Vector3 vOffSet = trsfSpline.right * iPos;
            trsfCurTransform.position = trsfSpline.position + vOffSet;
        }
        else
            if (_bTranslator)
            {
                // A sliding malus starts centered on the spline, and UpdateTranslator swings it
                // around this stored origin along this stored axis.
                trsfCurTransform.position = trsfSpline.position;
                vInitPos = trsfSpline.position;
                vTranslateAxis = trsfSpline.right;
                StateMethod = UpdateTranslator;
            }
            else
            {
                Vector3 vOffSet = trsfSpline.right * iPos;
                trsfCurTransform.position =trsfSpline.position+ vOffSet;
            }
        if (_scrptBonus!=null)
        {
            scrptBonus = _scrptBonus;
            trsfGenericBonus = scrptBonus.transform;
            trsfGenericBonus.position = trsfCurTransform.position;
			// With a generic bonus attached, the pickup's own mesh is hidden so only the generic
			// bonus shows. Parenting it makes it follow this object's position and rotation.
			SkinnedMeshRenderer rendererParent = trsfCurTransform.GetComponentInChildren<SkinnedMeshRenderer>(); 
			if(rendererParent != null)
			{
            	rendererParent.enabled = false;
			}
            trsfGenericBonus.localScale = new Vector3(1, 1, 1);
           
           
            trsfGenericBonus.parent = trsfCurTransform;
            

        }

        // After 7 seconds the pickup removes itself through DestroyBonus, even if nothing ever
        // touched it.
        StartCoroutine("DestroyDelayed");
    }
    IEnumerator DestroyDelayed()
    {
        yield return new WaitForSeconds(7.0f);
        DestroyBonus();
    }

    public void DestroyBonus()
    {
        if (scrptBonus != null)
        {
            scrptBonus.DestroyGenericBonus();
        }
        Destroy(gameObject);
    }
    

    void UpdateSimple()
    {
        // Spins at 100 degrees per second around the local Y axis.
        trsfCurTransform.Rotate(0, 100 * Time.deltaTime, 0);
    }

    void UpdateTranslator()
    {
        // The position uses the offset from before this frame's step, so the drawn position lags
        // the offset by one frame.
        Vector3 vPos = vInitPos;
        vPos += fCurOffSet * vTranslateAxis;

        // The direction flips once the offset reaches an edge. With fCurFactor 2 and a 0.5 s step,
        // the offset goes from 0 to 1; on the next frame |1| >= 1 flips the factor to -2 and the
        // offset goes back to 0.
        if (Mathf.Abs(fCurOffSet) >= 1.0)
        {
            fCurFactor *= -1;
        }

        fCurOffSet=Mathf.Clamp(fCurOffSet+ (Time.smoothDeltaTime * fCurFactor), -1, 1);
        trsfCurTransform.position = vPos;
        
    }


    // Update is called once per frame
    void Update()
    {
	
        StateMethod();
        
		
       
    }
    /// <summary>
    /// A non-null _trsf gets the small hit effect parented to it, so the effect travels with
    /// whatever hit the pickup. A null _trsf gets the big effect, left at the pickup's own
    /// position.
    /// </summary>
    public void Hit(Transform _trsf)
    {
        if (scrptBonus!=null)
        {
            scrptBonus.GoToCamera();
        }
        if (_trsf != null)
        {
            Transform trsfHit = (Transform)Instantiate(trsfParticleHit, _trsf.position, Quaternion.identity);
            trsfHit.parent = _trsf;
        }
        else
        {
            Transform trsfHitBig = (Transform)Instantiate(trsfParticleHitBig, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }

}
