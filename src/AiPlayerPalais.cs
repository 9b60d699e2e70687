/*
 * Controls the player's paddle from the mouse or the first touch. After GameBegin it idles until
 * input is pressed. While pressed, each physics step casts the screen point onto the table, keeps
 * the target inside the wall and moves the rigidbody there. Releasing the input returns it to
 * Wait, which resumes play while bReady stays set. Boost starts a timed state that tells the puck
 * to use its faster hit speed.
 */
using UnityEngine;

public class AiPlayerPalais : MonoBehaviour 
{
	public Transform				trsfParticleBoost;
	
	private AiPalais 				scrptPalais;
	
	private Transform				trsfPalais;
	
	private LANROREX_Sound 				scrptSound;
	
	private GAME_Palais 			scrptGamePalais;
	
	private bool					bIsDriven;
	
	private bool 					bMobile;
	
	private Camera					camCurCam;
	
	private float					fForce;
	
	private Vector3 				vInit;
	
	private bool					bReady;
	
	private delegate void 			FState();
	private FState					StateMethod;
	
	// Vecteur de vitesse 
	private Vector3					vVelocity;
	private Vector3					vPrevPos;		// Pour le calcul du vecteur de vitesse
	private Transform				trsfCurTransform;
	private float					fGreenColor;	// Pour la gestion de la couleur
	
	private Vector3					vOffSet;
	
	private float					fTimerBoost;
	
	private Vector3					vWallCenter;
	
	private Vector3					vDown;
	
	void Start() 
	{
		vDown = new Vector3(0,-1,0);
		trsfParticleBoost.gameObject.active = false;
		if(bMobile)
		{
			// On mobile, the target is pushed along the camera's forward direction scaled by 0.9
			// with its height removed, so it lands ahead of the touched point.
			vOffSet = camCurCam.transform.forward * 0.9f;
			vOffSet.y = 0;
		}
		else
		{vOffSet = new Vector3(0,0,0);
		}
	}
	
	public void Setup(AiPalais _scrptPalais,bool _bMobile,Camera _camCurCam,LANROREX_Sound _scrptSound)
	{
		trsfParticleBoost.gameObject.active = false;
		scrptSound = _scrptSound;
		fTimerBoost = 0;
		bReady = false;
		rigidbody.velocity = new Vector3(0,0,0);
		fGreenColor = 0;
		trsfCurTransform = transform;
		scrptPalais = _scrptPalais;
		trsfPalais = scrptPalais.transform;
		// The puck's position at setup is kept as the wall center that HitWall casts from.
		vWallCenter = trsfPalais.position;
		camCurCam = _camCurCam;
		bIsDriven = false;
		vInit = transform.position;
		bMobile = _bMobile;
		fForce = 2000;
		Boost(false);
		renderer.material.color = new Color(1,1,1,1);
		StateMethod = this.EnterWait;
		StateMethod();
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
		// Clearing bReady makes the paddle wait for the delayed GameBegin after a goal.
		bReady = false;
		rigidbody.velocity = new Vector3(0,0,0);
		fGreenColor = 0;
		bIsDriven = false;
		fForce = 2000;
		renderer.material.color = new Color(1,1,1,1);
		StateMethod = this.EnterWait;
		StateMethod();
	}
	
	public void GameBegin()
	{bReady = true;
	}
	
	public void Boost(bool _b)
	{
		if(_b)
		{
			// A new boost restarts the 10 second timer; Boost(false) cancels it at once.
			fTimerBoost = 10;
			trsfParticleBoost.gameObject.active = true;
		}
		else
		{
			trsfParticleBoost.gameObject.active = false;
			fTimerBoost = 0;
		}
		scrptPalais.StartBoost(_b);
	}
	
	public void UpdateBoost()
	{
		if(fTimerBoost > 0)
		{
			fTimerBoost -= Time.deltaTime;
			if(fTimerBoost <= 0)
			{
				trsfParticleBoost.gameObject.active = false;
				// On expiry the puck falls back to its normal hit speed.
				scrptPalais.StartBoost(false);
			}
		}
	}
	
	/// <summary>
	/// Updates the inputs palais.
	/// </summary>
	private bool UpdateInputsPalais()
	{
		bool		bRetVal = false;
		
		// Iphone
		if(bMobile)
		{
			// Touch !!
			if(Input.touchCount > 0)
			{bRetVal = true;
			}
		}
		else
		{
			if(Input.GetMouseButton(0))
			{bRetVal = true;
			}
		}
		return bRetVal;
	}

	private void UpdateInputsPalaisMove()
	{
		bool		bPressed = false;
		Vector2		vInput = new Vector2(0,0);
		
		// Iphone
		if(bMobile)
		{
			// Touch !!
			if(Input.touchCount > 0)
			{
				bPressed = true;
				vInput = Input.GetTouch(0).position;
			}
		}
		else
		{
			if(Input.GetMouseButton(0))
			{
				bPressed = true;
				vInput = Input.mousePosition;
			}
		}
		if(bPressed)
		{	
			Vector3 vPos = HitDecor(vInput);

			// HitDecor returns the zero vector on a miss, so a zero x or z counts as no hit and
			// the paddle stays put this step.
			if(vPos.x != 0 && vPos.z != 0)
			{
				// On cherche si c'est dans le mur ou pas.
				if (!HitGroundExt(vPos))
				{
					// Off the ground area, the target is pulled back to where a ray from the wall
					// center toward it meets the NoLight layer within 5 units, keeping the
					// target's height.
					vPos = HitWall(vPos);
				}
				rigidbody.MovePosition(vPos);
			}
		}
		else
		{
			// Releasing the input drops to Wait, which goes straight back to Play while bReady is
			// set.
			StateMethod = this.EnterWait;
			StateMethod();
		}
	}
	
	private Vector3 HitWall(Vector3 _vPos)
	{
		bool		bRetVal = false;
		Vector3 	vRetVal = _vPos;
		Ray 		ray = new Ray(vWallCenter, vRetVal - vWallCenter);
		RaycastHit 	hitInfo;
		int 		iLayerNoLight = 1 << LayerMask.NameToLayer("NoLight");
		if (Physics.Raycast(ray, out hitInfo, 5.0f,iLayerNoLight))
		{
			vRetVal = hitInfo.point;
			vRetVal.y = _vPos.y;
		}

		return vRetVal;
	}
	
	private bool HitGroundExt(Vector3 _vPos)
	{
		bool		bRetVal = false;
		Vector3 	vRayOrigin = _vPos;
		// Casting down 3 units from one unit above finds CollideWithPlayer ground up to two units
		// below the target.
		vRayOrigin.y++;
		Ray 		ray = new Ray(vRayOrigin,vDown);
		RaycastHit 	hitInfo;
		int 		iLayerCollideWithPlayer = 1 << LayerMask.NameToLayer("CollideWithPlayer");
		if (Physics.Raycast(ray, out hitInfo, 3.0f,iLayerCollideWithPlayer))
		{
			bRetVal = true;
		}

		return bRetVal;
	}
	
	private bool HitPalais(Vector2 _vPos)
	{
		bool		bRetVal = false;

		Ray 		ray = camCurCam.ScreenPointToRay(_vPos);
		RaycastHit 	hitInfo;

		int 		iLayerBonus = 1 << LayerMask.NameToLayer("Bonus");
		if (Physics.Raycast(ray, out hitInfo, 10.0f,iLayerBonus))
		{
			AiPlayerPalais 		scrptPlayerPalais = hitInfo.transform.GetComponent<AiPlayerPalais>();
			if(scrptPlayerPalais != null)
			{bRetVal = true;
			}
		}
		
		return bRetVal;
	}
	
	private Vector3 HitDecor(Vector2 _vPos)
	{
		bool		bRetVal = false;
		Vector3		vPos = new Vector3(0,0,0);
		Ray 		ray = camCurCam.ScreenPointToRay(_vPos);
		RaycastHit 	hitInfo;
		int 		iLayerMiniGameAsset = 1 << LayerMask.NameToLayer("MiniGameAsset");
		if (Physics.Raycast(ray, out hitInfo, 10.0f, iLayerMiniGameAsset))
		{
			vPos = hitInfo.point + vOffSet;
		}
		
		return vPos;
	}

	void OnCollisionEnter(Collision collision) 
	{
		if(collision.rigidbody != null)
		{
			fGreenColor = 1f;
			scrptSound.PlayPaletBoingPlayer();
		}
	}

	private void UpdateVelocity()
	{
		// This is displacement per physics step, not divided by time.
		vVelocity = trsfCurTransform.position - vPrevPos;
		vPrevPos = trsfCurTransform.position;
	}

	private void UpdateColor()
	{
		fGreenColor = Mathf.Clamp(fGreenColor - Time.deltaTime,0,1);
		// The green tint starts at 1 on a hit and fades over one second.
		renderer.material.color = new Color(1 - fGreenColor,1,1 - fGreenColor,1);
	}
	
	void FixedUpdate () 
	{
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
			StateMethod();
		}
	}
	
	private void EnterPlay()
	{
		StateMethod = this.Play;
	}
	private void Play()
	{
		if(UpdateInputsPalais())
		{StateMethod = this.EnterDriven;}
		UpdateColor();
		UpdateBoost();
	}

	private void EnterDriven()
	{
		bIsDriven = true;
		StateMethod = this.Driven;
	}
	private void Driven()
	{
		UpdateInputsPalaisMove();
		UpdateColor();
		UpdateBoost();
	}
}
