/*
 * Spins a bonus pickup about its local Z axis. When a rigidbody carrying AiPlayerPalais collides
 * with it, it spawns a hit particle, frees the spawner slot, calls Hit on the sibling AiBonus and
 * removes itself.
 */
using UnityEngine;

public class AiBonusPalais : MonoBehaviour 
{		
	public LANROREX_Variables scrptVariables;
	
	public AiBonusPalaisSpawner scrptBonusPalaisSpawner;
	
	private Transform trsfCurTransform;
	
	// Use this for initialization
	void Start () 
	{
		this.collider.isTrigger = false;
		this.gameObject.layer = LayerMask.NameToLayer("Bonus");
		
		trsfCurTransform = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		trsfCurTransform.Rotate(0, 0, Time.smoothDeltaTime * 40, Space.Self);
	}
	
	
	void OnCollisionEnter(Collision collision) 
	{
		if(collision.rigidbody != null)
		{
			AiPlayerPalais aiPlayerPalais = collision.transform.GetComponent<AiPlayerPalais>();
			if(aiPlayerPalais != null)
			{
				Transform trsfObj = Instantiate(scrptVariables.scrptParticles.trsfParticleHit, transform.position, Quaternion.identity) as Transform;
				
				scrptBonusPalaisSpawner.ReleaseBonus();
				gameObject.GetComponent<AiBonus>().Hit();
				
				// Removes only this component, which stops the spinning and any further hits,
				// while the GameObject stays.
				Destroy(this);
			}
		}
	}
}
