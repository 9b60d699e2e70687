/*
 * Controls the thrown stone through a delegate state machine run in FixedUpdate. BonusIndice picks
 * normal, star (1) or bomb (2) mode before a shot. Throw applies the launch impulse and chooses
 * plain flight or steerable star flight. Collisions break boxes and end star or bomb flights.
 * Entering the layer-9 trigger marks the stone detached, which AiLancePierre reads to release the
 * elastic.
 */
using UnityEngine;

public class AiPierre : MonoBehaviour 
{

	public Transform trsfOursin;
	public Transform trsfEtoile;
	public Transform trsfBoneElastic;
	
	private Transform trsfCurTransform;
	
	public bool bIsStarBonus;

	/// <summary>
	/// Impulse scale used by Throw: 35 normally, 15 in star mode.
	/// </summary>
	float fForce;
	bool bDetached = false;
	LANROREX_Variables scrptVariables;
	AiLancePierre scrptLancePierre;
	Vector3 vForce;
	float fXRotate;
	float fYRotate;
	
	delegate void FState();
	FState StateMethod;
	
	bool bMobile;
	
	Vector3 vLancePierreDir;
	
	/// <summary>
	/// Set by the first collision with any rigidbody; later collisions skip the star and bomb
	/// handling and break only bonus boxes.
	/// </summary>
	bool bHitten;
	bool bIsBombeBonus;

	// Use this for initialization
	void Start () 
	{
		
		trsfEtoile.gameObject.SetActiveRecursively(false);
		
		StateMethod = EnterIdle;
		
		bDetached = false;
		
		fForce = 35.0f;
		
		trsfCurTransform = transform;
	}
	
	/// <summary>
	/// Reads the slingshot's right axis once as the reference direction for star yaw steering.
	/// </summary>
	public void Setup(LANROREX_Variables _scrptVariables, AiLancePierre _scrptLancePierre, bool _bMobile)
	{
		trsfEtoile.gameObject.SetActiveRecursively(false);
		trsfOursin.gameObject.active = true;
		scrptVariables = _scrptVariables;
		scrptLancePierre = _scrptLancePierre;
		
		vLancePierreDir = scrptLancePierre.transform.right;
		
		bMobile = _bMobile;
	}
	
	void FixedUpdate()
	{
		StateMethod();
	}
	
	void EnterIdle()
	{
		StateMethod = Idle;
	}
	
	void Idle()
	{
	}
	
	void EnterFly()
	{
		StateMethod = Fly;
	}
	
	void Fly()
	{
	}
	
	void EnterFlyStar()
	{
		StateMethod = FlyStar;
	}
	
	/// <summary>
	/// aX is the vertical part of the right axis and aY the negated vertical part of forward; the
	/// dot product measures how far forward points along the slingshot's right axis. Pitch input
	/// eases fXRotate toward ±100, scaled down when the stone already leans that way. With aY = 0.3
	/// the scale is 1 - 0.3*1.66 ≈ 0.50, and from about 0.6 it clamps to 0. Yaw is limited the same
	/// way through the dot product, and with no yaw input the stone rolls back toward level.
	/// </summary>
	void FlyStar()
	{
		float aX = transform.right.y;
		float aY = -transform.forward.y;
		
		float fScalarProduct = Vector3.Dot(vLancePierreDir, transform.forward);
		
		float fCoeff = 100.0f;
		
		if(!bMobile)
		{
			
			if(Input.GetKey(KeyCode.UpArrow))
			{
				if(aY > 0)
				{
					aY = Mathf.Abs(aY);
					aY = Mathf.Clamp(1 - aY * 1.66f,0,1);
				}
				else
				{
					aY = 1;
				}
				fXRotate = Mathf.Lerp(fXRotate, -fCoeff * aY, Time.deltaTime * 10);
			}
			else if(Input.GetKey(KeyCode.DownArrow))
			{
				if(aY < 0)
				{
					aY = Mathf.Abs(aY);
					aY = Mathf.Clamp(1 - aY * 1.66f,0,1);
				}
				else
				{
					aY = 1;
				}
				fXRotate = Mathf.Lerp(fXRotate, fCoeff  * aY, Time.deltaTime * 10);
			}
			else
			{
				fXRotate = Mathf.Lerp(fXRotate, 0, Time.deltaTime * 10);
			}
			
			if( Input.GetKey(KeyCode.LeftArrow))
			{
				if(fScalarProduct >= 0)
				{
					fScalarProduct = 0;
				}
				fYRotate = Mathf.Lerp(fYRotate, fCoeff  * (1 + fScalarProduct), Time.deltaTime * 10);
			}
			else if(Input.GetKey(KeyCode.RightArrow))
			{
				if(fScalarProduct <= 0)
				{
					fScalarProduct = 0;
				}
				fYRotate = Mathf.Lerp(fYRotate, -fCoeff * (1 -  fScalarProduct), Time.deltaTime * 10);
			}
			else
			{
				fYRotate = Mathf.Lerp(fYRotate, 0, Time.deltaTime * 10);
				
				if(Mathf.Abs(aX) > 0.05f)
				{
					trsfCurTransform.Rotate(Vector3.forward * Time.smoothDeltaTime * -150 * aX, Space.Self);
				}
			}
		}
		else
		{
			// Tilt is clamped to ±0.7, with a ±0.1 dead zone. X is offset as (x+0.5)*2+0.3, so
			// acceleration.x = -0.5 gives 0.3. The sign sets the direction, so each branch applies
			// the same formula.
			float fVariationX = Mathf.Clamp((Input.acceleration.x + 0.5f) * 2 + 0.3f, -0.7f, 0.7f);
			float fVariationY = Mathf.Clamp(Input.acceleration.y * 2, -0.7f, 0.7f);
			
			if(fVariationX < -0.1f)
			{
				if(aY > 0)
				{
					aY = Mathf.Abs(aY);
					aY = Mathf.Clamp(1 - aY * 1.66f,0,1);
				}
				else
				{
					aY = 1;
				}
				fXRotate = Mathf.Lerp(fXRotate, fCoeff * fVariationX  * aY, Time.deltaTime * 10);
			}
			else if(fVariationX > 0.1f)
			{
				if(aY < 0)
				{
					aY = Mathf.Abs(aY);
					aY = Mathf.Clamp(1 - aY * 1.66f,0,1);
				}
				else
				{
					aY = 1;
				}
				fXRotate = Mathf.Lerp(fXRotate, fCoeff * fVariationX  * aY, Time.deltaTime * 10);
			}
			else
			{
				fXRotate = Mathf.Lerp(fXRotate, 0, Time.deltaTime * 10);
			}
			
			if(fVariationY < -0.1f)
			{
				if(fScalarProduct <= 0)
				{
					fScalarProduct = 0;
				}
				fYRotate = Mathf.Lerp(fYRotate, fCoeff * fVariationY * (1 -  fScalarProduct), Time.deltaTime * 10);
			}
			else if(fVariationY > 0.1f)
			{
				if(fScalarProduct >= 0)
				{
					fScalarProduct = 0;
				}
				fYRotate = Mathf.Lerp(fYRotate, fCoeff * fVariationY * (1 + fScalarProduct), Time.deltaTime * 10);
			}
			else
			{
				fYRotate = Mathf.Lerp(fYRotate, 0, Time.deltaTime * 10);
				
				if(Mathf.Abs(aX) > 0.05f)
				{
					trsfCurTransform.Rotate(Vector3.forward * Time.smoothDeltaTime * -150 * aX, Space.Self);
				}
			}
		}
		
		// Pitch turns about local X and yaw about world Y. The star model spins at 100 degrees per
		// second, and a constant force along -forward keeps the stone moving.
		trsfCurTransform.Rotate(-Time.smoothDeltaTime * fXRotate, 0, 0, Space.Self);
		trsfCurTransform.Rotate(0, -Time.smoothDeltaTime * fYRotate, 0, Space.World);
		trsfEtoile.Rotate(0, Time.smoothDeltaTime * 100, 0, Space.Self);
		
		
		rigidbody.AddForce(-transform.forward*50, ForceMode.Force);
		
	}
	
	public bool IsDetached()
	{
		return bDetached;
	}
	
	private void Explode()
	{
		Transform trsfObj = Instantiate(scrptVariables.scrptParticles.trsfParticleHitBig, trsfCurTransform.position, Quaternion.identity) as Transform;
	}
	
	private void ExplodeBombe()
	{
		Transform trsfObj = Instantiate(scrptVariables.scrptParticles.trsfParticleBlueExplosion, trsfCurTransform.position, Quaternion.identity) as Transform;
	}
	
	/// <summary>
	/// The impulse is the offset from the stone to the rest point times fForce, so a longer pull
	/// throws harder: a 0.5-unit pull in normal mode gives 17.5. Star mode uses high drag, free
	/// rotation and no gravity; normal mode freezes rotation and falls under gravity.
	/// </summary>
	public void Throw(Transform _trsfPointZero)
	{
		vForce = _trsfPointZero.position - trsfCurTransform.position;
		rigidbody.AddForce(vForce * fForce , ForceMode.Impulse);
		
		if(bIsStarBonus)
		{
			rigidbody.drag = 10;
			rigidbody.freezeRotation = false;
			rigidbody.useGravity = false;
			
			StateMethod = EnterFlyStar;
		}
		else
		{
			rigidbody.drag = 1;
			rigidbody.freezeRotation = true;
			rigidbody.useGravity = true;
			
			StateMethod = EnterFly;
		}
	}
	
	/// <summary>
	/// Resets every flag before each shot; any value other than 1 or 2 gives a normal stone. It
	/// also re-enables the collider that a previous star or bomb hit disabled.
	/// </summary>
	public void BonusIndice(int _iIndice)
	{
		bHitten = false;
		bIsBombeBonus = false;
		bIsStarBonus = false;
		
		if(_iIndice == 1)
		{
			bIsStarBonus = true;
		}
		else if(_iIndice == 2)
		{
			bIsBombeBonus = true;
		}
		
		trsfOursin.particleEmitter.emit = bIsBombeBonus;
		trsfOursin.gameObject.active = !bIsStarBonus;
		trsfEtoile.gameObject.SetActiveRecursively(bIsStarBonus);
		
		collider.enabled = true;
		
		if(bIsStarBonus)
		{
			fForce = 15;
		}
		else
		{
			fForce = 35;
		}
	}
	
	public void BombeBonus(bool _b)
	{
		bIsBombeBonus = _b;
	}
	
	/// <summary>
	/// On the first hit, a star stops, switches the camera to the scene overview and idles. A bomb
	/// pushes boxes with force 500 within 3 units, hides the urchin and idles. The box check then
	/// runs on every rigidbody hit, so the first box touched also breaks.
	/// </summary>
	void OnCollisionEnter(Collision collision) 
	{
		if(!bHitten)
		{
			if(bIsStarBonus)
			{
				trsfEtoile.gameObject.SetActiveRecursively(false);
				rigidbody.velocity = new Vector3(0,0,0);
				rigidbody.Sleep();
				collider.enabled = false;
				
				Explode();
				
				
				scrptLancePierre.LookAtScene();
				StateMethod = EnterIdle;
				StateMethod();
			}
			
			if(bIsBombeBonus)
			{
				scrptLancePierre.Explosion(500, transform.position, 3);
				
				trsfOursin.particleEmitter.emit = bIsBombeBonus;
				trsfOursin.gameObject.SetActiveRecursively(false);
				rigidbody.velocity = new Vector3(0,0,0);
				rigidbody.Sleep();
				
				ExplodeBombe();
				collider.enabled = false;
				
				StateMethod = EnterIdle;
				StateMethod();
			}
		}
		
		if (collision.rigidbody) 
		{	
			AiCaisse aiCaisse = collision.transform.GetComponent<AiCaisse>();
			if(aiCaisse != null)
			{
				if(!bHitten || aiCaisse.bBonus)
				{
					aiCaisse.BreakBox();
				}
			}
			
			bHitten = true;
		}
	}
	
	/// <summary>
	/// Entering a layer-9 trigger emits the stone's particles and sets bDetached, after which the
	/// elastic stops following the stone.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{	
		if(other.gameObject.layer == 9)
		{
			particleEmitter.Emit();
			bDetached = true;
		}
	}
}
