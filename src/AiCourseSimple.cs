/*
 * Slides the player character sideways across a moving wagon. Setup stores references and the
 * input mode. Init snaps the character to the wagon and adds a trigger sphere matching its
 * CharacterController. StartRace starts the run animation and lets Update run. Each frame the
 * lateral offset fOffSetX, kept between -1 and 1, is driven by the arrow keys on desktop, or on
 * mobile by on-screen buttons fed through UpdateBtnState or by device tilt. The character is then
 * placed at the wagon position plus that offset along the wagon's right axis. Touching a pickup
 * reports it to the game and then calls the pickup's Hit.
 */
using UnityEngine;

public class AiCourseSimple : MonoBehaviour
{
    public Transform trsfWagon;
    public bool bButtonMode;
    public GAME_CourseSimple scrptGameCourseSimple;
    bool bMobile;
    float fOffSetX;
    float fAngleDeviceX;
    float fAngleDeviceZ;
    Vector3 vLookAt;
    Vector3 vOffSet;
    bool bReady;
    int iPrevAction;
    bool bGoLeft;
    bool bGoRight;
    bool bPrevLeft;
    bool bPrevRight;
    bool bCurLeft;
    bool bCurRight;
    AiCameraCourseSimple scrptCameraCourseSimple;
    Transform trsfCurTransform;
	AiPlayer scprtPlayer;
    // Use this for initialization
    void Start()
    {
		scprtPlayer = transform.GetComponent<AiPlayer>();
        trsfCurTransform = transform;
        bReady = false;
        CharacterController cController = GetComponent<CharacterController>();
        // The CharacterController stays disabled while riding, and the position is written
        // directly each frame. Kill turns the controller back on.
        cController.enabled = false;
    }


    public void StartRace()
    {
        animation["run"].speed = 0.9f;
        animation.CrossFade("run");
        bReady = true;
        
    }

   

    public void Setup(bool _bMobile, bool _bButtonMode,Transform _trsfWagon, GAME_CourseSimple _scrptGameCourseSimple,AiCameraCourseSimple _scrptCameraCourseSimple)
    {
        scrptCameraCourseSimple = _scrptCameraCourseSimple;
        bMobile = _bMobile;
        trsfWagon = _trsfWagon;
        bButtonMode = _bButtonMode;
        scrptGameCourseSimple = _scrptGameCourseSimple;
    }

    public void Init()
    {

        animation.CrossFade("idle");
        transform.position = trsfWagon.position;
        // The character faces along the wagon's up axis, aiming 10 units ahead.
        transform.LookAt(transform.position+trsfWagon.up*10);
        gameObject.AddComponent<SphereCollider>();
        SphereCollider sCollider = gameObject.GetComponent<SphereCollider>();
        sCollider.isTrigger = true;
        // The trigger sphere copies the CharacterController's radius and center, so pickups are
        // detected at the character's own size.
        sCollider.radius = GetComponent<CharacterController>().radius;
        sCollider.center = GetComponent<CharacterController>().center;
        Rigidbody rBody = gameObject.AddComponent<Rigidbody>();
        rBody.useGravity = false;
        vOffSet = new Vector3(0, 0, 0);
        fOffSetX = 0;
        
        
		
 
    }

    public void Kill()
    {
		CharacterController cController = GetComponent<CharacterController>();
        cController.enabled = true;
		
    }
    void OnTriggerEnter(Collider other)
    {
        AiBonusCourseSimple scriptBonus = other.gameObject.GetComponent<AiBonusCourseSimple>();
        if (scriptBonus != null)
        {
            if (scriptBonus.scrptBonus == null)
            {
                // Only pickups without a generic bonus are passed to HitBonus. Every pickup,
                // generic or not, still gets Hit with this transform, so the small effect follows
                // the character.
                scrptGameCourseSimple.HitBonus(scriptBonus);

            }
            scriptBonus.Hit(transform);
        }

    }

    /// <summary>
    /// Button 1 steers left and button 0 steers right. A state of 2 means pressed, and any other
    /// state releases the button.
    /// </summary>
    public void UpdateBtnState(int _iBtn,int _iState)
    {
        switch(_iBtn)
        {
            case 1:
                bGoLeft=_iState==2;
				if(bGoLeft)
				{
					
				}
                break;
            case 0:
                bGoRight=_iState==2;
				if(bGoRight)
				{
					
				}
                break;
        }
    }
    // Update is called once per frame
    void Update()
    {

        if (bReady)
        {

            // Steering speed scales with race speed. At 50% speed the offset moves 10 units per
            // second, so at 60 fps it changes by about 0.17 per frame and crosses from the center
            // to an edge in about 0.1 s.
            float fOffSetPlayer = scrptGameCourseSimple.GetSpeedPercent()*20;
            if (bMobile)
            {
                // Tilt is doubled and clamped, so an acceleration of ±0.5 already gives a full ±1.
                fAngleDeviceZ = Mathf.Clamp(Input.acceleration.y * 2,-1,1);
                if (bButtonMode)
                {
                    // In button mode, pressing both buttons matches no branch and holds the
                    // offset. With no button pressed, the offset drifts back to the center only
                    // while the device is held nearly level (tilt under 0.35).
                    if (bGoLeft && !bGoRight)
                    {
						// The woosh plays only on the frame a direction is first pressed, found by
						// comparing against the previous frame's state.
						if(!bPrevLeft)
						{
							scprtPlayer.PlayWoosh(0.4f);
						}
                        fOffSetX = Mathf.Clamp(fOffSetX - Time.smoothDeltaTime * fOffSetPlayer, -1, 1);
                    }
                    else
                        if (bGoRight && !bGoLeft)
                        {
							if(!bPrevRight)
							{
								scprtPlayer.PlayWoosh(0.4f);
							}
                            fOffSetX = Mathf.Clamp(fOffSetX + Time.smoothDeltaTime * fOffSetPlayer, -1, 1);
                            
                        }
                        else
                            if (Mathf.Abs(fAngleDeviceZ) < 0.35f)
                            {
								// A release woosh plays when the previous frame had a direction
								// held.
								if(bPrevLeft ||bPrevRight )
								{
									scprtPlayer.PlayWoosh(0.4f);
								}
                                fOffSetX = Mathf.Lerp(fOffSetX, 0, Time.smoothDeltaTime * (fOffSetPlayer));
                            }
                }
                else
                
                if (fAngleDeviceZ < -0.4f)
                {
                    fOffSetX = Mathf.Lerp(fOffSetX, -1, Time.smoothDeltaTime * 5);
                    

                }
                else
                    if (fAngleDeviceZ > 0.4f)
                    {
                        fOffSetX = Mathf.Lerp(fOffSetX, 1, Time.smoothDeltaTime * 5);
                        

                    }
                    else
                        if (Mathf.Abs(fAngleDeviceZ) < 0.35f)
                        {

                            fOffSetX = Mathf.Lerp(fOffSetX, 0, Time.smoothDeltaTime * 5);
                        }

            }
            else
            {
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    // The keyboard sets bGoLeft and bGoRight itself so the same press and release
                    // edge detection works as for the buttons.
                    bGoLeft = true;
					if(!bPrevLeft)
					{
						scprtPlayer.PlayWoosh(0.4f);
					}
                    fOffSetX = Mathf.Clamp(fOffSetX + Time.smoothDeltaTime * fOffSetPlayer, -1, 1);


                }
                else
                    if (Input.GetKey(KeyCode.RightArrow))
                    {
                        bGoRight = true;
						if(!bPrevRight)
						{
							scprtPlayer.PlayWoosh(0.4f);
						}
                        fOffSetX = Mathf.Clamp(fOffSetX - Time.smoothDeltaTime * fOffSetPlayer, -1, 1);
                    }
                    else
                    {
                        bGoRight = false;
                        bGoLeft = false;
						if(bPrevLeft ||bPrevRight )
						{
							scprtPlayer.PlayWoosh(0.4f);
						}
                        fOffSetX = Mathf.Lerp(fOffSetX, 0 , Time.smoothDeltaTime * fOffSetPlayer);
                    }


            }
            // Saved for edge detection on the next frame.
            bPrevLeft = bGoLeft;
            bPrevRight=bGoRight;

            // An offset of 1 puts the character one unit along the wagon's right axis.
            vOffSet = trsfWagon.right * fOffSetX;
            trsfCurTransform.position = trsfWagon.position + vOffSet;
            trsfCurTransform.LookAt(trsfCurTransform.position + trsfWagon.up * 10);
        }
    }
}
