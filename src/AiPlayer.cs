/*
 * Drives the swimming creature through a state machine held in a delegate that Update calls every
 * frame. Wait, Swim, Swim2 and Boost each read input, pick the next state, steer and move the
 * CharacterController, and test taps against chests. Enter methods start an animation, swap in the
 * steady state and run it once in the same frame, while a plain reassignment only takes effect on
 * the next Update. Steering reads the accelerometer and touches on mobile, or the arrow, Space and
 * RightShift keys on desktop, and does nothing until ExplorationBegin sets bReady. Contact,
 * SetMiniGameMode and StopForLoad let outside code park the creature in the empty Idle state or
 * send it back to Wait.
 */
using UnityEngine;

public class AiPlayer : MonoBehaviour
{
    public LANROREX_Variables scrptVariables;

    public Transform trsfParticleBoost;

    public AudioClip[] auWoosh;

    public Transform trsfBody;

    public float fMaxRotateHorizontal;
    public float fMaxRotateVertical;
    public float fMaxSpeed;

    private AiCamera scrptCamera;

    private int iSound;

    /// <summary>
    /// Time spent in Swim or Swim2, compared with fTimerChangeSwim in Swim and with a fixed 2 s
    /// limit in Swim2.
    /// </summary>
    private float fTimerRun2;

    private bool bIsSwimming;

    private FState StateMethod;
    /// <summary>
    /// Seconds of Swim before switching to the Swim2 variation; it starts at 1 to 4 s and is
    /// redrawn as 5 to 20 s after each switch.
    /// </summary>
    private float fTimerChangeSwim;

    /// <summary>
    /// True only during Boost; it doubles the target speed in UpdateTurtlePosition.
    /// </summary>
    private bool bBoost;

    /// <summary>
    /// Seconds the creature keeps swimming after input stops; a boost input refreshes it to 1, and
    /// it counts down while no go input is held.
    /// </summary>
    private float fTimerSwim;

    private bool bKeyBoost;

    private Transform myTransform;
    private CharacterController characterController;

    /// <summary>
    /// Smoothed speed, yaw rate and pitch rate, each eased toward a target with Mathf.Lerp every
    /// frame rather than set directly.
    /// </summary>
    private float fCurSpeed;
    private float fCurRotateHorizontal;
    private float fCurRotateVertical;

    private Vector3 vSize;

    private bool bMobile;

    private bool bGo;
    private Vector2 vJoystick;
    private Vector2 vJoystickInit;

    public bool bNoSound;

    public Transform trsfPlacer;

    private float fYOffSet;

    private bool bReady;
    public Transform trsfHeadPlayerTube;
	
	private int iCoffreMask;
	
	private Transform trsfCamera;
	
    // Use this for initialization
    void Start()
    {
		// Shifting 1 by the layer index gives a mask with only the Coffre layer set, so tap
		// raycasts ignore every other layer.
		iCoffreMask = 1 << LayerMask.NameToLayer("Coffre");
		
        SolveTangent();

		bReady = false;

        bMobile = scrptVariables.bMobile;
        scrptCamera = scrptVariables.scrptCamera;
		trsfCamera = scrptCamera.transform;

        fCurRotateHorizontal = 0;
        fCurRotateVertical = 0;
        fCurSpeed = 0;

        characterController = GetComponent<CharacterController>();

        myTransform = transform;

        fTimerSwim = 0;

        bBoost = false;

        // The first switch to Swim2 comes sooner than later ones, which use 5 to 20 s.
        fTimerChangeSwim = 1f + Random.value * 3f;

        // Starting in EnterWait means the first Update restarts the idle clip before any input is
        // read.
        StateMethod = new FState(EnterWait);
        bIsSwimming = false;
        iSound = 0;
        fTimerRun2 = 0f;
    }

	/// <summary>
	/// Teleports to the mini-game's end-game pose, then calls that mini-game's OnTriggerEnter with
	/// this object's collider as if it had walked into the trigger, and switches the camera to idle
	/// mode.
	/// </summary>
	public void GoToMiniGame(int _iMiniGameIndice)
	{
		transform.position = scrptVariables.scrptMiniGames[_iMiniGameIndice].trsfPosPLayerEndGame.position;
		transform.rotation = scrptVariables.scrptMiniGames[_iMiniGameIndice].trsfPosPLayerEndGame.rotation;
		scrptVariables.scrptMiniGames[_iMiniGameIndice].OnTriggerEnter(collider);
		
		scrptVariables.scrptCamera.ChangeMode("idle");
	}

	public void ExplorationBegin()
	{
		bReady = true;
	}

    public void SolveTangent()
    {
        SkinnedMeshRenderer oSkinnedMeshRenderer = transform.GetComponentInChildren<SkinnedMeshRenderer>();

        if (oSkinnedMeshRenderer != null)
        {
            TangentSolver.Solve(oSkinnedMeshRenderer.sharedMesh, true);
        }
    }

    /// <summary>
    /// Caches extents from the CharacterController: radius on x and z, and height minus radius on
    /// y, e.g. radius 0.5 and height 2 give (0.5, 1.5, 0.5); a zero height falls back to the radius
    /// on every axis. GetSize and GetYOffSet only return these cached values, so ComputeSize must
    /// run first.
    /// </summary>
    public void ComputeSize()
    {
        // Fetched here because ComputeSize can be called before Start has cached the controller.
        if (characterController == null)
        {
            characterController = gameObject.GetComponent<CharacterController>();
        }

        float fRadius = characterController.radius;
        float fHeight = characterController.height;

        if (fHeight != 0)
        {
            vSize = new Vector3(fRadius, fHeight - fRadius, fRadius);
        }
        else
        {
            vSize = new Vector3(fRadius, fRadius, fRadius);
        }

        fYOffSet = characterController.transform.position.y - transform.position.y;
    }

    /// <summary>
    /// Vector from trsfPlacer to this object; adding it to a placer position gives where this
    /// object would sit.
    /// </summary>
    public Vector3 GetOffSetPlacer()
    {
        return transform.position - trsfPlacer.position;
    }

    public Vector3 GetSize()
    {
        return vSize;
    }

    public float GetYOffSet()
    {
        return fYOffSet;
    }

    /// <summary>
    /// True cross-fades to idle and parks the creature in the empty Idle state, which freezes input
    /// and movement; false restarts Wait, which replays idle and resumes control.
    /// </summary>
    public void Contact(bool _b)
    {
        if (_b)
        {
            animation.CrossFade("idle", 1f);
            StateMethod = new FState(EnterIdle);
            StateMethod();
        }
        else
        {
            StateMethod = new FState(EnterWait);
            StateMethod();
        }
    }

    void PlayParticleBoost()
    {
        trsfParticleBoost.particleEmitter.Emit();
    }

    /// <summary>
    /// Cycles through auWoosh in a fixed order; the index advances before playing, so the first
    /// call plays element 1, or element 0 when there is a single clip. The 0.7 volume stays on the
    /// AudioSource for later sounds too, and nothing plays while bNoSound is set.
    /// </summary>
    public void PlayWoosh()
    {
        if (!bNoSound)
        {
            iSound++;
            if (iSound >= auWoosh.Length)
            {
                iSound = 0;
            }
            audio.volume = 0.7f;
            audio.PlayOneShot(auWoosh[iSound]);
        }
    }

    /// <summary>
    /// Same rotation through auWoosh as PlayWoosh(), but with the caller's volume left on the
    /// source.
    /// </summary>
    public void PlayWoosh(float _fVolume)
    {
        if (!bNoSound)
        {
            iSound++;
            if (iSound >= auWoosh.Length)
            {
                iSound = 0;
            }
            audio.volume = _fVolume;
            audio.PlayOneShot(auWoosh[iSound]);
        }
    }

    /// <summary>
    /// Only the delegate is assigned here, so the Enter method runs on the next Update. Exploration
    /// clears speed, rates, the swim timer and the boost flag so no leftover motion carries over.
    /// Every other mode parks the creature in Idle, with the CharacterController left enabled only
    /// for exploration and CourseTube.
    /// </summary>
    public void SetMiniGameMode(string _sMode)
    {
        switch (_sMode)
        {
            case "exploration":
                fCurSpeed = 0f;
                fCurRotateVertical = 0f;
                fCurRotateHorizontal = 0f;
                fTimerSwim = 0f;
                bBoost = false;
                characterController.enabled = true;
                StateMethod = new FState(EnterWait);
                break;
            case "tapetaupe":
                characterController.enabled = false;
                StateMethod = new FState(EnterIdle);
                break;
            case "123Soleil":
                characterController.enabled = false;
                StateMethod = new FState(EnterIdle);
                break;
            case "RollerCoaster":
                characterController.enabled = false;
                StateMethod = new FState(EnterIdle);
                break;
            case "CourseSimple":
                characterController.enabled = false;
                StateMethod = new FState(EnterIdle);
                break;
            case "CourseTube":
                characterController.enabled = true;
                StateMethod = new FState(EnterIdle);
                break;
            case "Palais":
                characterController.enabled = false;
                StateMethod = new FState(EnterIdle);
                break;
            default:
                StateMethod = new FState(EnterIdle);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        StateMethod();
    }

    /// <summary>
    /// On the first frame of a touch, stores its position and zeroes the offset; later frames set
    /// vJoystick to start minus current, so dragging right gives a negative x.
    /// </summary>
    void UpdateJoystick(Touch _Touch)
    {
        if (_Touch.phase == TouchPhase.Began)
        {
            vJoystick.x = 0;
            vJoystick.y = 0;
            vJoystickInit = _Touch.position;
        }
        else
        {
            vJoystick = vJoystickInit - _Touch.position;
        }
    }

    /// <summary>
    /// Recomputes bGo and bKeyBoost from scratch every frame. On mobile any touch means go, and a
    /// double tap that begins this frame on the first or second finger means boost. On desktop
    /// Space means go and RightShift means boost.
    /// </summary>
    void UpdateInputs()
    {
        vJoystick.x = 0;
        vJoystick.y = 0;

        bGo = false;
        bKeyBoost = false;

        if (bMobile)
        {
            if (Input.touchCount > 0)
            {
                bGo = true;
                if ((Input.GetTouch(0).phase == TouchPhase.Began && Input.GetTouch(0).tapCount > 1) || (Input.touchCount > 1 && (Input.GetTouch(1).phase == TouchPhase.Began && Input.GetTouch(1).tapCount > 1)))
                {
                    bKeyBoost = true;
                }
            }
        }
        else
        {
            if (Input.GetKey(KeyCode.RightShift))
            {
                bKeyBoost = true;
            }

            if (Input.GetKey(KeyCode.Space))
            {
                bGo = true;
            }
        }
    }

    /// <summary>
    /// Turns and moves the creature each frame, but only once bReady is set. It also sets
    /// bIsSwimming, which the state methods check before calling this, so they see the previous
    /// frame's value.
    /// </summary>
    void UpdateTurtlePosition()
    {
        if (bReady)
        {
            float fRight = myTransform.right.y; // 1 = true right, 0 = no change, -1 = true left
			float fInvertForward = -myTransform.forward.y; // 1 = on head, 0 no change, -1 = on feet

            // Acceleration.x of -0.65 maps to 0, and each 0.1 of tilt adds 0.2, clamped to ±0.7;
            // e.g. acceleration.x -0.5 gives 0.3, which lies outside the ±0.1 dead zone below and
            // drives the pitch.
            float fRotateVertical = Mathf.Clamp((Input.acceleration.x + 0.5f) * 2f + 0.3f, -0.7f, 0.7f); // -1 null, 1 null
            // Acceleration.y is doubled and clamped the same way, so a tilt of ±0.35 already
            // reaches the ±0.7 limit.
            float fRotateHorizontal = Mathf.Clamp(Input.acceleration.y * 2f, -0.7f, 0.7f); // -1 right, 1 left

            if (bMobile)
            {
                // Values within ±0.1 are a dead zone; outside it 0.1 is taken off, so the response
                // starts from zero at the edge.
                if (fRotateVertical < -0.1f)
                {
					// auto correct roll
					
					if(fInvertForward < 0)
					{
						// When the forward axis already leans the way this pitch turns it
						// (forward.y > 0 here), the factor falls linearly and reaches 0 at
						// forward.y ≈ 0.91; e.g. 0.5 gives 1 - 0.55 = 0.45. This fades the pitch
						// rate before the nose goes vertical; otherwise the factor stays 1.
						fInvertForward = Mathf.Abs(fInvertForward);
						fInvertForward = Mathf.Clamp(1 - (fInvertForward * 1.1f), 0,1);
					}
					else
					{
						fInvertForward = 1;
					}
					
					fRotateVertical = fRotateVertical + 0.1f;
					// The target is 2 × fMaxRotateVertical × excess tilt × taper; at the 0.7 clamp
					// the excess is 0.6, so its magnitude is 1.2 × fMaxRotateVertical.
					fCurRotateVertical = Mathf.Lerp(fCurRotateVertical, -fMaxRotateVertical * -fRotateVertical * 2 * fInvertForward, Time.smoothDeltaTime * 5f);
                }
                else if (fRotateVertical > 0.1f)
                {
					// auto correct roll
					
					if(fInvertForward > 0)
					{
						// Mirror of the taper above, for the body already leaning with forward.y <
						// 0.
						fInvertForward = Mathf.Abs(fInvertForward);
						fInvertForward = Mathf.Clamp(1 - (fInvertForward * 1.1f), 0,1);
					}
					else
					{
						fInvertForward = 1;
					}
					
					fRotateVertical = fRotateVertical - 0.1f;
					fCurRotateVertical = Mathf.Lerp(fCurRotateVertical, fMaxRotateVertical * fRotateVertical * 2 * fInvertForward, Time.smoothDeltaTime * 5f);
                }
                else
                {
					fCurRotateVertical = Mathf.Lerp(fCurRotateVertical, 0, Time.smoothDeltaTime * 5f);
                }

                if (fCurRotateVertical != 0f)
                {
                    // Pitches about the local x axis at 50 degrees per second per unit of
                    // fCurRotateVertical.
                    myTransform.Rotate(Vector3.right * Time.smoothDeltaTime * 50 * fCurRotateVertical, Space.Self);
                }

                if (fRotateHorizontal > 0.1f)
                {
                    fRotateHorizontal = fRotateHorizontal - 0.1f;
            
                    // auto correct roll
                    if(fRight > 0)
                    {
                        fRight = Mathf.Abs(fRight);
                        // fRight is right.y and so measures roll. Rolling further the way the body
                        // already leans is damped and reaches 0 at right.y ≈ 0.3. Rolling back
                        // from the opposite lean is amplified instead; e.g. right.y -0.2 gives 1 +
                        // 1 = 2.
                        fRight = Mathf.Clamp(1 - (fRight * 3.33f), 0,1);
                    }
                    else
                    {
                        fRight = 1 + (-fRight*5);
                    }
                   
                    // Rolls about the local z axis at 100 × factor × excess tilt degrees per
                    // second.
                    myTransform.Rotate(Vector3.forward * Time.smoothDeltaTime * 100 * fRight * fRotateHorizontal, Space.Self);

                    // The yaw target is -1.7 × fMaxRotateHorizontal × excess tilt; e.g. an excess
                    // of 0.6 gives about -1.02 × fMaxRotateHorizontal.
                    fCurRotateHorizontal = Mathf.Lerp(fCurRotateHorizontal, -fMaxRotateHorizontal* fRotateHorizontal* 1.7f, Time.smoothDeltaTime * 5f);
                }
                else if (fRotateHorizontal < -0.1f)
                {
                    // Mirror of the branch above, for tilt the other way.
                    fRotateHorizontal = fRotateHorizontal + 0.1f;
            
                    // auto correct roll
                    if(fRight < 0)
                    {
                        fRight = Mathf.Abs(fRight);
                        fRight = Mathf.Clamp(1 - (fRight * 3.33f), 0,1);
                    }
                    else
                    {
                        fRight = 1 + fRight*5;
                    }
                                      
                    myTransform.Rotate(Vector3.forward * Time.smoothDeltaTime * -100 * fRight * -fRotateHorizontal, Space.Self);
                    fCurRotateHorizontal = Mathf.Lerp(fCurRotateHorizontal, fMaxRotateHorizontal * -fRotateHorizontal * 1.7f, Time.smoothDeltaTime * 5f);
                }
                else
                {
                    // auto correct roll rotation
                    if(Mathf.Abs(fRight) > 0.05f)
                        myTransform.Rotate(Vector3.forward * Time.smoothDeltaTime * -150 * fRight, Space.Self);
                    
                    // With no sideways tilt, the line above rolls the body back toward level at
                    // 150 degrees per second per unit of right.y and stops within 0.05. The yaw
                    // rate eases out more slowly than it eases in (factor 2 instead of 5).
                    fCurRotateHorizontal = Mathf.Lerp(fCurRotateHorizontal, 0f, Time.smoothDeltaTime * 2f);
                }

                if (fCurRotateHorizontal != 0f)
                {
                    // Yaw is applied about the world up axis, so turning stays horizontal whatever
                    // the body's pitch or roll.
                    myTransform.Rotate(Vector3.up * Time.smoothDeltaTime * 50 * fCurRotateHorizontal, Space.World);
                }

                // Swimming continues while a touch is held, on a boost input, or while fTimerSwim
                // is still positive. A double tap sets the timer to 1, and once no touch is held
                // it counts down, so the creature coasts about one second after release.
                if (bGo || bKeyBoost || fTimerSwim > 0)
                {
                    if (!bGo)
                    {
                        fTimerSwim -= Time.deltaTime;
                    }
                    else if (bKeyBoost)
                    {
                        fTimerSwim = 1.0f;
                    }
                    bIsSwimming = true;

                    float fTempBoost = 0f;
                    if (bBoost)
                    {
                        fTempBoost += fMaxSpeed;
                    }
					
                    // The target speed is fMaxSpeed, or twice that while bBoost is set. A Lerp
                    // factor of 2 × frame time closes a fixed fraction of the gap each frame.
                    fCurSpeed = Mathf.Lerp(fCurSpeed, fMaxSpeed + fTempBoost, Time.smoothDeltaTime * 2f);
                }
                else
                {
					// Slows to a stop faster than it speeds up (factor 5 against 2).
					fCurSpeed = Mathf.Lerp(fCurSpeed, 0, Time.smoothDeltaTime * 5f);
					
                    bIsSwimming = false;
                }

                // Net displacement is forward × fCurSpeed × 3 per second; e.g. fCurSpeed 10 over a
                // 0.02 s frame moves 0.6 units, and the CharacterController resolves collisions.
                Vector3 vMove = myTransform.forward * fCurSpeed * Time.smoothDeltaTime * 30;
                characterController.Move(vMove * 0.1f);
            }
            else
            {
                // Desktop steering: the arrow keys set full targets rather than tilt-scaled ones,
                // with the same pitch taper and a gentler roll taper that reaches 0 at right.y ≈
                // 0.6.
                if (Input.GetKey(KeyCode.UpArrow))
                {              		
					if(fInvertForward < 0)
					{
						fInvertForward = Mathf.Abs(fInvertForward);
						fInvertForward = Mathf.Clamp(1 - (fInvertForward * 1.1f), 0,1);
					}
					else
					{
						fInvertForward = 1;
					}
					
                    fCurRotateVertical= Mathf.Lerp(fCurRotateVertical,-fMaxRotateVertical * fInvertForward, Time.smoothDeltaTime * 4f);
                }
                else if (Input.GetKey(KeyCode.DownArrow))
                {
					if(fInvertForward > 0)
					{
						fInvertForward = Mathf.Abs(fInvertForward);
						fInvertForward = Mathf.Clamp(1 - (fInvertForward * 1.1f), 0,1);
					}
					else
					{
						fInvertForward = 1;
					}
					
					fCurRotateVertical= Mathf.Lerp(fCurRotateVertical,fMaxRotateVertical * fInvertForward, Time.smoothDeltaTime * 4f);
                }
                else
                {
                    fCurRotateVertical = Mathf.Lerp(fCurRotateVertical, 0, Time.smoothDeltaTime * 4f);
                }

                if (fCurRotateVertical != 0f)
                {
                    myTransform.Rotate(Vector3.right * Time.smoothDeltaTime * 50 * fCurRotateVertical, Space.Self);
                }

                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    fCurRotateHorizontal = Mathf.Lerp(fCurRotateHorizontal, -fMaxRotateHorizontal, Time.smoothDeltaTime * 4f);
                   
                    if(fRight > 0)
                    {
                        fRight = Mathf.Abs(fRight);
                        fRight = Mathf.Clamp(1 - (fRight * 1.66f), 0,1);
                    }
                    else
                    {
                        fRight = 1 + (-fRight*5);
                    }
                    
                    // Rolls at 50 degrees per second times the factor, half the mobile rate.
                    myTransform.Rotate(Vector3.forward * Time.smoothDeltaTime * 50 * fRight, Space.Self);
                }
                else if (Input.GetKey(KeyCode.RightArrow))
                {
                    fCurRotateHorizontal = Mathf.Lerp(fCurRotateHorizontal, fMaxRotateHorizontal, Time.smoothDeltaTime * 4f);
                    
                    if(fRight < 0)
                    {
                        fRight = Mathf.Abs(fRight);
                        fRight = Mathf.Clamp(1 - (fRight * 1.66f), 0,1);
                    }
                    else
                    {
                        fRight = 1 + fRight*5;
                    }
                    
                    myTransform.Rotate(Vector3.forward * Time.smoothDeltaTime * -50 * fRight , Space.Self);
                }
                else
                {
                    // auto correct roll rotation
                    fCurRotateHorizontal = Mathf.Lerp(fCurRotateHorizontal, 0f, Time.smoothDeltaTime * 2f);
                    if(Mathf.Abs(fRight) > 0.05f)
                        myTransform.Rotate(Vector3.forward * Time.smoothDeltaTime * -150 * fRight, Space.Self);
                }

                if (fCurRotateHorizontal != 0f)
                {
                    myTransform.Rotate(Vector3.up * Time.smoothDeltaTime * 50 * fCurRotateHorizontal, Space.World);
                }

                // Space and RightShift are read directly here. Holding RightShift keeps fTimerSwim
                // at 1, and once both RightShift and go are released it counts down, giving about
                // a second of coasting.
                if (Input.GetKey(KeyCode.RightShift) || bGo || Input.GetKey(KeyCode.Space) || fTimerSwim > 0)
                {
                    if (!bGo && !Input.GetKey(KeyCode.RightShift))
                    {
                        fTimerSwim -= Time.deltaTime;
                    }
                    else if (Input.GetKey(KeyCode.RightShift))
                    {
                        fTimerSwim = 1.0f;
                    }
                    bIsSwimming = true;

                    float fTempBoost = 0f;
                    if (bBoost)
                    {
                        fTempBoost += fMaxSpeed;
                    }
                    fCurSpeed = Mathf.Lerp(fCurSpeed, fTempBoost + fMaxSpeed, Time.smoothDeltaTime * 2f);
                }
                else
                {
                    // Desktop slows with factor 2, the same rate it uses to speed up.
                    fCurSpeed = Mathf.Lerp(fCurSpeed, 0, Time.smoothDeltaTime * 2f);
                    bIsSwimming = false;
                }

                if (fCurSpeed != 0)
                {
                    Vector3 vMove = myTransform.forward * fCurSpeed * Time.smoothDeltaTime * 30;
                    characterController.Move(vMove * 0.1f);
                }
            }
        }
    }

	/// <summary>
	/// Enters Idle directly, without the idle cross-fade Contact uses, so the current clip keeps
	/// playing while input and movement stop.
	/// </summary>
	public void StopForLoad()
	{
		StateMethod = new FState(Idle);
		StateMethod();
	}
	
	
	void UpdateCoffreDetection()
	{
		Vector2 BeginPos = scrptVariables.scrptInput.GetTouchBeginPosition();
		// A zero vector from GetTouchBeginPosition is taken to mean that no new tap began.
		if(BeginPos != Vector2.zero)
		{
			
			Ray ray = trsfCamera.camera.ScreenPointToRay(BeginPos);
			RaycastHit hit;

			// The ray reaches 40 units and hits only Coffre-layer colliders; the hit chest's
			// AiCoffre is enabled before Hit is called on it.
			if(Physics.Raycast(ray,out hit,40f,iCoffreMask))
			{
				AiCoffre oCoffreScript = hit.transform.GetComponent<AiCoffre>();
				oCoffreScript.enabled = true;
				oCoffreScript.Hit();
			}	
		}	
	}
	
    void EnterIdle()
    {
        StateMethod = new FState(Idle);
        StateMethod();
    }
    /// <summary>
    /// Idle has no body, so while it is current the creature ignores input and does not move.
    /// </summary>
    void Idle()
    {
    }
    void ExitIdle()
    {
    }


    void EnterWait()
    {
        // Rewinding to the first frame before the cross-fade means idle never resumes mid-cycle.
        animation["idle"].time = 0f;
        animation.CrossFade("idle", 0.3f);

        StateMethod = new FState(Wait);
        StateMethod();
    }

    /// <summary>
    /// A boost input takes priority over plain swimming. The new state's Enter method runs on the
    /// next Update, because only the delegate is replaced here.
    /// </summary>
    void Wait()
    {
        UpdateInputs();
        if (bIsSwimming)
        {
            if (bKeyBoost)
            {
                StateMethod = new FState(EnterBoost);
            }
            else
            {
                StateMethod = new FState(EnterSwim);
            }
        }
        UpdateTurtlePosition();

		UpdateCoffreDetection();
    }

    void ExitWait()
    {
    }

    void EnterSwim()
    {
        animation["run"].time = 0f;
        animation.CrossFade("run", 0.5f);

        StateMethod = new FState(Swim);
        StateMethod();
    }

    /// <summary>
    /// Swim leaves for Wait when swimming stops and for Boost on a boost input. Otherwise, after
    /// fTimerChangeSwim seconds it switches to the Swim2 variation and draws a new 5 to 20 s
    /// interval.
    /// </summary>
    void Swim()
    {
        UpdateInputs();
        if (!bIsSwimming)
        {
            StateMethod = new FState(EnterWait);
        }
        else if (bKeyBoost)
        {

            StateMethod = new FState(EnterBoost);
        }
        else 
        {
            fTimerRun2 += Time.deltaTime;

            if (fTimerRun2 > fTimerChangeSwim)
            {
                fTimerRun2 = 0f;
                fTimerChangeSwim = 5f + Random.value * 15f;

                StateMethod = new FState(EnterSwim2);
            }
        }

        UpdateTurtlePosition();
		
		UpdateCoffreDetection();
    }

    void ExitSwim()
    {
    }

    void EnterSwim2()
    {
        animation.CrossFade("run2", 0.5f);
        animation["run2"].time = 0f;
        StateMethod = new FState(Swim2);
        StateMethod();
    }

    /// <summary>
    /// Plays run2 for about 2 seconds and then returns to Swim; fTimerRun2 is reset on every exit,
    /// so Swim starts counting from zero.
    /// </summary>
    void Swim2()
    {
        UpdateInputs();

        fTimerRun2 += Time.deltaTime;

        if (!bIsSwimming)
        {
            fTimerRun2 = 0f;
            StateMethod = new FState(EnterWait);
        }
        else if (bKeyBoost)
        {
            fTimerRun2 = 0f;
            StateMethod = new FState(EnterBoost);
        }
        else if (fTimerRun2 > 2f)
        {
            fTimerRun2 = 0f;
            StateMethod = new FState(EnterSwim);
        }

        UpdateTurtlePosition();
		
		UpdateCoffreDetection();
    }

    void ExitSwim2()
    {
    }



    /// <summary>
    /// Emits the boost particles, sets bBoost to double the target speed and tells the camera; the
    /// boost clip restarts from its first frame.
    /// </summary>
    void EnterBoost()
    {
        PlayParticleBoost();

        bBoost = true;

        animation["boost"].time = 0;
        animation.CrossFade("boost");

        scrptCamera.PlayerBoost(bBoost);

        StateMethod = new FState(Boost);
        StateMethod();
    }

    /// <summary>
    /// Boost ends when swimming stops or when the boost clip is within 0.5 s of its end. In both
    /// cases it clears bBoost and tells the camera before changing state.
    /// </summary>
    void Boost()
    {
        UpdateInputs();

        if (!bIsSwimming)
        {
            bBoost = false;
            scrptCamera.PlayerBoost(bBoost);

            StateMethod = new FState(EnterWait);
        }
        else if (animation["boost"].time >= animation["boost"].length - 0.5f)
        {
            bBoost = false;
            scrptCamera.PlayerBoost(bBoost);

            StateMethod = new FState(EnterSwim);
        }

        UpdateTurtlePosition();
		
		UpdateCoffreDetection();
    }

    void ExitBoost()
    {
    }


// tap Taupe fucntion
    void EnterWaitTapeTaupe()
    {
        // Same as EnterWait but with a 1 s cross-fade, and it continues into the normal Wait
        // state.
        animation["idle"].time = 0f;
        animation.CrossFade("idle", 1.0f);

        StateMethod = new FState(Wait);
        StateMethod();
    }

    void WaitTapeTaupe()
    {
    }

    void ExitWaitTapeTaupe()
    {
    }

    /// <summary>
    /// Signature shared by every state method stored in StateMethod.
    /// </summary>
    delegate void FState();
}
