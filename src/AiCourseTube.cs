/*
 * Drives the player around the inside of the tube. Each LateUpdate after StartRace, the player is
 * snapped to the wagon, faced along the wagon's up, rolled by fCurAngle and pushed off the axis by
 * fOffSetTranslate. Input moves the target angle fDstAngle: device tilt on mobile, the arrow keys
 * otherwise. fCurAngle then eases toward that target. Trigger contacts with pickups call Hit on
 * the pickup and then notify the game. Setup must precede Init, which reads trsfWagon, and
 * StartRace enables the per-frame motion.
 */
using UnityEngine;

public class AiCourseTube : MonoBehaviour 
{
	private Transform trsfWagon;
	private GAME_CourseTube scrptGameCourseTube;
	private bool bMobile;
	private Vector3 vLookAt;
	private float fAngleDeviceX;
	private float fAngleDeviceZ;
	private float fCurAngle;
	private float fDstAngle;
	private bool bReady; 
	
	private float fOffSetTranslate;
	
	private bool bPrevHit;
	
	// Use this for initialization
	void Start ()
	{
		fDstAngle = 0;
		fCurAngle = 0;
		bReady = false;
	}
	
	public void Setup(Transform _trsfWagon, GAME_CourseTube _scrptGameCourseTube, bool _bMobile)
	{
		trsfWagon = _trsfWagon;
		scrptGameCourseTube = _scrptGameCourseTube;
		bMobile = _bMobile;
	}
	
	public void StartRace(string _sAnimeName)
	{
		animation[_sAnimeName].enabled = true;
		animation.CrossFade(_sAnimeName, 0.5f);
		if(_sAnimeName == "run")	animation[_sAnimeName].speed = 1.7f;
		bReady = true;
	}

	public void Init()
	{
		animation.CrossFade("idle");
		// The value is negative, so the local Y translate in LateUpdate moves the player 0.4 plus
		// the player's own Y offset away from the wagon line.
		fOffSetTranslate = -(0.4f + gameObject.GetComponent<AiPlayer>().GetYOffSet());
		transform.position = trsfWagon.position;
		transform.LookAt(transform.position + trsfWagon.up * 10);
		transform.Rotate(0, 0, fCurAngle, Space.Self);
		transform.Translate(0, 0, 0, Space.Self);
		Rigidbody rigidboy = gameObject.AddComponent<Rigidbody>();
		rigidboy.useGravity = false;
	}
	
	public void Kill()
	{
	}
	
	void OnTriggerEnter(Collider other)
	{
		AiBonusCourseTube scrptBonusCourseTube = other.gameObject.GetComponent<AiBonusCourseTube>();
		if(scrptBonusCourseTube != null)
		{
			// Hit destroys the pickup only at the end of the frame, so the game still receives a
			// usable reference here.
			scrptBonusCourseTube.Hit(transform);
			scrptGameCourseTube.HitBonus(other.transform, scrptBonusCourseTube);
		}
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if(bReady)
		{
			float fRotSpeed = 220.0f;
			// Steering is faster whenever timeScale differs from 1, for example during slow
			// motion.
			if(Time.timeScale != 1.0f)		fRotSpeed = 320.0f;
			
			transform.position = trsfWagon.position;
			transform.LookAt(transform.position + trsfWagon.up * 10);
			transform.Rotate(0, 0, fCurAngle, Space.Self);
			transform.Translate(0, fOffSetTranslate, 0, Space.Self);
			
			// At 60 fps the factor is about 0.15, so roughly 15% of the remaining gap to fDstAngle
			// closes each frame.
			fCurAngle = Mathf.Lerp(fCurAngle, fDstAngle, Time.smoothDeltaTime * 9);
			
			// Tilt is amplified four times and clamped, so a reading of 0.25 already gives full
			// strength.
			fAngleDeviceZ = Mathf.Clamp(Input.acceleration.y * 4, -1, 1);
			
			if(bMobile)
			{
				// Readings within ±0.2 are ignored. Negative tilt raises the target angle and
				// positive tilt lowers it: a tilt of -0.5 adds 110 degrees per second at the
				// normal speed.
				if(fAngleDeviceZ < -0.2f)
					fDstAngle -= Time.smoothDeltaTime * fRotSpeed * fAngleDeviceZ;
				else if(fAngleDeviceZ > 0.2f)
					fDstAngle += Time.smoothDeltaTime * fRotSpeed * -fAngleDeviceZ;
			}
			else
			{
		        // Left lowers the target angle and right raises it, at the full rotation speed.
		        if(Input.GetKey(KeyCode.LeftArrow))
		        	fDstAngle -= Time.smoothDeltaTime * fRotSpeed;
		        else if(Input.GetKey(KeyCode.RightArrow))
		        	fDstAngle += Time.smoothDeltaTime * fRotSpeed;
			}
			
			bPrevHit = false;
		}
	}
}
