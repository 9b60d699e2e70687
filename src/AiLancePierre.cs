/*
 * Drives a slingshot through a delegate state machine that Update runs every frame. Setup caches
 * the boxes and camera, and Init parents the slingshot and stone to the camera and arms Play. In
 * Play, a fresh press that raycasts onto the stone enters Pull, and releasing it either throws
 * (Release) or snaps back (ReleaseCancel). During Release the camera is handed off after 0.7 s.
 * Once every box and the stone sleep for over a second, GameBegin charges a shot, applies any
 * queued bonus and re-arms. GameEnd resets the boxes, returns everything to the scene parent and
 * parks the machine in Idle.
 */
using UnityEngine;

public class AiLancePierre : MonoBehaviour 
{

	public Transform trsfBoneElastic;
	public AiPierre scrptPierre;
	public Transform trsfPointZero;
	public Transform trsfElasticPierre;
	public Transform trsfPierreInitPos;
	
	private Transform trsfCameraLooker;

	private Transform trsfBoxesParent;
	private Transform trsfElementsParent;
	private GAME_LancePierre scrptGameLancePierre;
	private AiCameraLancePierre scprtCameraLancePierre;
	private Transform trsfBoxExplodedToInstantiate;
	
	/// <summary>
	/// Rigidbodies of every child of the boxes parent, bonus boxes included; filled by Setup and
	/// scanned by Explosion and CheckEndThrow.
	/// </summary>
	private Rigidbody[] rgdBoxesBody;
	private Rigidbody rgdPierre;
	private Transform trsfPierre;
	
	delegate void FState();
	/// <summary>
	/// Update calls this without a null check, so Init or GameEnd must assign it before the first
	/// frame; each Enter method swaps in its state.
	/// </summary>
	FState StateMethod;

	private Camera camCurCam;
	private bool bMobile;
	private Vector3 vPointZero;
	
	private float fTimerAnimThrow;
	private Transform trsfElementParent;
	private Vector3 vCameraInitPos;
	private float fTimerCamera;
	private float fTimerEndCheck;
	
	/// <summary>
	/// Bonus queued by NextBonus (1 star, 2 bomb, 0 none), consumed and cleared by the next
	/// GameBegin.
	/// </summary>
	private int iNextBonusIndice;
	/// <summary>
	/// Counts only non-bonus boxes; GAME_LancePierre takes it as the number of boxes to break.
	/// </summary>
	private int iBoxCount;

	// Use this for initialization
	void Start () 
	{
		rgdPierre = trsfPierre.rigidbody;
		vPointZero = trsfPointZero.position;
	}
	
	/// <summary>
	/// Must run before Init, which uses the camera and camera component stored here. Every child of
	/// the boxes parent needs an AiCaisse: bonus boxes get the callback, the others get the
	/// exploded-box prefab, and all get the game reference.
	/// </summary>
	public void Setup(Camera _camCurCam, bool _bMobile, Transform _trsfBoxExplodedToInstantiate, GAME_LancePierre _scrptGameLancePierre, Transform _trsfBoxesParent, Transform _trsfCameraLooker, AiCameraLancePierre _scprtCameraLancePierre, Statics.FunctionDelegateBonus _callBack)
	{	
		iBoxCount = 0;
	
		fTimerAnimThrow = 0;
	
		camCurCam = _camCurCam;
		bMobile = _bMobile;
		trsfBoxExplodedToInstantiate = _trsfBoxExplodedToInstantiate;
		scrptGameLancePierre = _scrptGameLancePierre;
		trsfBoxesParent = _trsfBoxesParent;
		
		int iNbBoxes = trsfBoxesParent.childCount;
		rgdBoxesBody = new Rigidbody[iNbBoxes];
		
		for(int i = 0; i < iNbBoxes; i++)
		{
			rgdBoxesBody[i] = trsfBoxesParent.GetChild(i).rigidbody;
			
			AiCaisse aiCaisse = trsfBoxesParent.GetChild(i).GetComponent<AiCaisse>();
			
			if(!aiCaisse.bBonus)
			{
				aiCaisse.SetBoxExplodedToInstantiate(trsfBoxExplodedToInstantiate);
				iBoxCount++;
			}
			else
			{
				aiCaisse.SetupBonus(_callBack);
			}
			
			aiCaisse.Setup(scrptGameLancePierre);
		}
		
		scprtCameraLancePierre = _scprtCameraLancePierre;
		trsfCameraLooker = _trsfCameraLooker;
		
		trsfElementsParent = transform.parent;
		vCameraInitPos = camCurCam.transform.position;
		
	}
	
	/// <summary>
	/// Moves the camera onto the scene anchor and parents the slingshot, the stone's rest marker
	/// and the stone to it, so aiming follows the camera. Gravity stays off until Throw sets it.
	/// </summary>
	public void Init()
	{
		animation.CrossFade("idle");
		scprtCameraLancePierre.ModeIdle();
		camCurCam.transform.position = trsfElementsParent.position;
		camCurCam.transform.rotation = trsfElementsParent.rotation;
		transform.parent = camCurCam.transform;
		
		trsfPierre = scrptPierre.transform;
		
		trsfPierreInitPos.parent = camCurCam.transform;
		trsfPierre.position = trsfPierreInitPos.position;
		trsfPierre.rotation = trsfPierreInitPos.rotation;
		
		trsfPierre.parent = camCurCam.transform;
		trsfPierre.rigidbody.useGravity = false;
		
		StateMethod = EnterPlay;
	}
	
	public int GetBoxCount() 
	{
		return iBoxCount;
	}
	
	public void NextBonus(int _iIndice)
	{
		iNextBonusIndice = _iIndice;
	}
	
	public void Explosion(float _fPower, Vector3 _vPos, float _fRadius)
	{
		int iNbBoxes = rgdBoxesBody.Length;
		
		for(int i = 0; i < iNbBoxes; i++)
		{
			if(rgdBoxesBody[i].gameObject.active)
			{
				rgdBoxesBody[i].AddExplosionForce(_fPower, _vPos, _fRadius);
			}
		}
	}
	
	/// <summary>
	/// Runs once a throw has settled. It hands the queued bonus to the stone, clears it, charges
	/// one life through Shoot, then re-runs Init, which sets the state back to EnterPlay.
	/// </summary>
	public void GameBegin()
	{
		scrptPierre.BonusIndice(iNextBonusIndice);
		iNextBonusIndice = 0;
		
		fTimerEndCheck = 0;
		
		
		scrptGameLancePierre.Shoot();
		Init();
	}
	
	/// <summary>
	/// Undoes Init. Boxes are re-initialised, the slingshot, rest marker and stone go back under
	/// the scene parent, and the stone is stopped with gravity off. Idle does nothing until Init is
	/// called again.
	/// </summary>
	public void GameEnd()
	{
		iNextBonusIndice = 0;
		
		int iNbBoxes = trsfBoxesParent.childCount;
		
		for(int i = 0; i < iNbBoxes; i++)
		{
			AiCaisse aiCaisse = trsfBoxesParent.GetChild(i).GetComponent<AiCaisse>();
			aiCaisse.ReInit();
		}
		
		transform.parent = trsfElementsParent;
		trsfPierreInitPos.parent = trsfElementsParent;
		trsfPierre.parent = trsfElementsParent;
		trsfPierre.rigidbody.useGravity = false;
		trsfPierre.rigidbody.Sleep();
		trsfPierre.rigidbody.velocity = new Vector3(0, 0, 0);
		
		animation.Stop("idletendu");
		animation.Stop("throw");
		
		fTimerEndCheck = 0;
		
		StateMethod = Idle;
	}
	
    /// <summary>
    /// Returns the SmallCullingDistance-layer point under the screen position within 10 units, or
    /// the zero vector on a miss; the caller treats a zero x or z as no hit.
    /// </summary>
    Vector3 PullRayCast(Vector2 _vPos) 
    {
        Vector3 vHit = new Vector3(0,0,0); 
		
        Ray camRay = camCurCam.ScreenPointToRay(_vPos);
            
		int iFloorMask = 1 << LayerMask.NameToLayer("SmallCullingDistance");
		RaycastHit floorHit;
		if(Physics.Raycast(camRay, out floorHit, 10, iFloorMask))
		{	
			vHit = floorHit.point;
		}
			
		return vHit;
    }
    
    /// <summary>
    /// True when the screen ray meets any Bonus-layer collider within 7 units; which object was hit
    /// is not checked.
    /// </summary>
    bool PickPierre(Vector2 _vPos) 
    {
		bool bHit = false;
		
        Ray camRay = camCurCam.ScreenPointToRay(_vPos);
            
		int iPierreMask = 1 << LayerMask.NameToLayer("Bonus");
		RaycastHit pierreHit;
		if(Physics.Raycast(camRay, out pierreHit, 7, iPierreMask))
		{	
			bHit = true;
		}
			
		return bHit;
    }
    
    /// <summary>
    /// Distance of the elastic anchor from the rest point, used both as the pull animation weight
    /// and as the release threshold.
    /// </summary>
    float GetPullFactor()
    {
    	return Vector3.Magnitude(trsfElasticPierre.position - trsfPointZero.position);
    }
    
	/// <summary>
	/// True only when every box rigidbody sleeps and the stone is asleep or slow. Example: a stone
	/// moving at 0.8 units/s gives 0.64 &lt; 1, so it is forced to sleep and the throw counts as
	/// finished.
	/// </summary>
	bool CheckEndThrow()
	{
		foreach(Rigidbody rgdBox in rgdBoxesBody)
		{
			if(!rgdBox.IsSleeping())
			{
				return false;
			}
		}
		
		if(!rgdPierre.IsSleeping())
		{
			if(rgdPierre.velocity.sqrMagnitude < 1)
			{
				rgdPierre.Sleep();
				return true;
			}
			else
			{
				return false;
			}
		}
		
		return true;
	}
    
    /// <summary>
    /// True only on the frame of a new press: exactly one touch in its Began phase, or the left
    /// mouse button going down.
    /// </summary>
    bool UpdateInputsPierre()
    {
    	bool bInput = false;
		
		if(bMobile)
		{
			if(Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
			{
				bInput = true;
			}
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				bInput = true;
			}
		}
		
		return bInput;
    }
    
    /// <summary>
    /// Current pointer position, or (0,0) when no touch or mouse button is held.
    /// </summary>
    Vector2 Get2DPos()
    {
    	Vector2 vPos = new Vector2(0, 0);
    	
    	if(bMobile)
		{
			if(Input.touchCount > 0)
			{
				vPos = Input.GetTouch(0).position;
			}
    	}
    	else
    	{
    		if (Input.GetMouseButton(0)) 
			{
				vPos = Input.mousePosition;
			}
    	}
    	
    	return vPos;
    }
    
    /// <summary>
    /// While the pointer is held, the stone follows the raycast point. On release, a pull longer
    /// than 0.3 units throws and a shorter one snaps back. The new state runs immediately so the
    /// transition happens on this frame.
    /// </summary>
    void UpdateInputsLancePierreMove()
    {
    	bool bInput = false;
    	Vector2 vPos = new Vector2(0, 0);
    	
    	if(bMobile)
		{
			if(Input.touchCount > 0)
			{
				bInput = true;
				vPos = Input.GetTouch(0).position;
			}
    	}
    	else
    	{
    		if (Input.GetMouseButton(0)) 
			{
				bInput = true;
				vPos = Input.mousePosition;
			}
    	}
    	
    	if(bInput)
		{
			Vector3 vPull = PullRayCast(vPos );
			
			if(vPull.x != 0 && vPull.z != 0)
			{
				trsfPierre.position = vPull;
			}
		}
		else
		{
			if(GetPullFactor() > 0.3f)
			{
				StateMethod = EnterRelease;
				StateMethod();
			}
			else
			{
				StateMethod = EnterReleaseCancel;
				StateMethod();
			}
		}
    }
    
    void UpdateAnimationPull()
    {
    	float fFactor = GetPullFactor();
    	
    	animation.Blend("idletendu", fFactor);
    }
    
    /// <summary>
    /// Until the stone's trigger marks it detached, the elastic anchor rides with the stone. After
    /// that it eases back toward the rest point and the throw clip plays.
    /// </summary>
    void UpdateElasticPierrePos()
    {
    	if(scrptPierre.IsDetached())
    	{
    		trsfElasticPierre.position = Vector3.Lerp(trsfElasticPierre.position, trsfPointZero.position, Time.smoothDeltaTime * 10);
    		
			animation.CrossFade("throw");
    	}
    	else
    	{
    		trsfElasticPierre.position = trsfPierre.position;
    	}
    }
    
    public void LookAtScene()
    {
    	camCurCam.transform.position = trsfCameraLooker.position;
		camCurCam.transform.rotation = trsfCameraLooker.rotation;
		scprtCameraLancePierre.ModeLookAt();
    }


	// Update is called once per frame
	void Update () 
	{		
		StateMethod();
		
	}
	
	/// <summary>
	/// Runs after animation each frame, so the elastic bone follows the anchor rather than the
	/// animated pose.
	/// </summary>
	void LateUpdate()
	{
		trsfBoneElastic.position = trsfElasticPierre.position;
	}
	
	void EnterIdle()
	{
		StateMethod = Idle;
	}
	
	// L'élastique au repos, en attente de mouvement de la souris ici
	void Idle()
	{
	}
	
	void EnterPlay()
	{
		StateMethod = Play;
	}
	
	void Play()
	{
		if(UpdateInputsPierre() && PickPierre(Get2DPos()))
		{
			StateMethod = EnterPull;
			StateMethod();
		}
	}
	
	void EnterPull()
	{
		StateMethod = Pull;
	}
	
	void Pull()
	{
		UpdateInputsLancePierreMove();
		UpdateAnimationPull();
		trsfElasticPierre.position = trsfPierre.position;
	}
	
	/// <summary>
	/// Unparents the stone before the impulse so it no longer moves with the camera, and restarts
	/// both throw timers.
	/// </summary>
	void EnterRelease()
	{
		fTimerAnimThrow = 0;
		
		scrptPierre.transform.parent = null;
		StateMethod = Release;
		scrptPierre.Throw(trsfPointZero);
		
		fTimerCamera = 0;
	}

	/// <summary>
	/// Past 0.7 s the one-time camera handoff runs; setting the timer to -10000 stops it from
	/// firing again this throw. A star keeps the follow camera, anything else switches to the
	/// overview. While things move, the elastic animates for 1 s, then the idle clip is crossfaded
	/// once by jumping the timer to 2. After everything settles, one more second passes before
	/// GameBegin.
	/// </summary>
	void Release()
	{
		fTimerCamera += Time.deltaTime;
		if(fTimerCamera > 0.7f)
		{
			fTimerCamera = -10000;
			transform.parent = trsfElementsParent;
			trsfPierreInitPos.parent = trsfElementsParent;
			trsfPierre.parent = trsfElementsParent;
			
			if(!scrptPierre.bIsStarBonus)
			{
				LookAtScene();
			}
			else
			{
				scprtCameraLancePierre.ModeFollow();
			}
		}
		if(!CheckEndThrow())
		{
			UpdateAnimationPull();
			
			fTimerAnimThrow += Time.deltaTime;
			
			if(fTimerAnimThrow < 1)
			{
				UpdateElasticPierrePos();
			}
			
			// On retend l'elastique 
			if(fTimerAnimThrow > 1 && fTimerAnimThrow < 2)
			{
				fTimerAnimThrow = 2;
				animation.CrossFade("idle");
			}
		}
		else
		{	
			fTimerEndCheck += Time.deltaTime;
			if(fTimerEndCheck > 1)
			{
				GameBegin();
			}
		}
	}
	
	void EnterReleaseCancel()
	{
		fTimerAnimThrow = 0;
		StateMethod = ReleaseCancel;
	}
	
	/// <summary>
	/// Eases the elastic and stone back to rest for 0.5 s, then returns to Pull. Pull re-tests the
	/// pointer: if it is held, dragging resumes; if not, the pull cancels again.
	/// </summary>
	void ReleaseCancel()
	{
		trsfElasticPierre.position = Vector3.Lerp(trsfElasticPierre.position, trsfPointZero.position, Time.smoothDeltaTime * 10);
		trsfPierre.position = trsfElasticPierre.position;
		
		UpdateAnimationPull();
		
		fTimerAnimThrow += Time.deltaTime;
		if(fTimerAnimThrow > 0.5f)
		{
			StateMethod = EnterPull;
		}
	}
}
