/*
 * Controls the puck. After Setup or ReInit it rests until its first contact with a rigidbody,
 * which kicks it away from the hitter. From then on, each physics step forces its speed to a value
 * set by the latest hit: 12 after a boosted Player hit, otherwise 7. Hits without a rigidbody only
 * play a sound.
 */
using UnityEngine;

public class AiPalais : MonoBehaviour 
{
	private bool 	bMobile;
	
	private Vector3 vInit;
	
	private delegate void FState();
	private FState	StateMethod;
	
	private float	fMaxSpeed;
	
	private bool	bStay;
	
	private bool	bIsPlayerBoost;
	
	private LANROREX_Sound scrptSound;
	
	void Start () 
	{
		vInit = transform.position;
		StateMethod = this.Wait;
	}
	
	public void Setup(LANROREX_Sound _scrptSound)
	{
		scrptSound = _scrptSound;
		StateMethod = this.EnterWait;
		bStay = true;
		rigidbody.velocity = new Vector3(0,0,0);
	}
	
	public void ReInit()
	{
		StateMethod = this.EnterWait;
		bStay = true;
		rigidbody.velocity = new Vector3(0,0,0);
	}
	
	void FixedUpdate () 
	{
		StateMethod();
	}
	
	public void StartBoost(bool _b)
	{
		bIsPlayerBoost = _b;
	}
	
	private void EnterWait()
	{
		StateMethod = this.Wait;
	}
	private void Wait()
	{}
	
	private void EnterPlay()
	{
		StateMethod = this.Play;
	}
	private void Play()
	{
		// Keeps the direction but resets the magnitude, so collisions change where the puck heads
		// but not its speed.
		rigidbody.velocity = rigidbody.velocity.normalized * fMaxSpeed;
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		if(collision.rigidbody != null)
		{
			if(collision.gameObject.tag == "Player")
			{
				renderer.material.color = Color.green;
				if(bIsPlayerBoost)
				{fMaxSpeed = 12;
				}
				else
				{fMaxSpeed = 7;
				}
			}
			else
			{
				renderer.material.color = Color.white;
				fMaxSpeed = 7;
			}
			if(bStay)
			{
				bStay = false;
				rigidbody.AddForce((transform.position - collision.transform.position) * 10,ForceMode.Impulse);
				StateMethod = this.EnterPlay;
			}
		}
		else
		{
			scrptSound.PlayPaletBoingPlayer();
		}
	}
}
