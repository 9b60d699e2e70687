/*
 * Detects the puck entering a goal and reports it to GAME_Palais, passing bPlayerGoal to say which
 * goal was hit. Block suppresses that report for 10 seconds and shifts the box collider's center.
 * Update counts the block down, then restores the collider and hides the particles.
 */
using UnityEngine;

public class AiGoal : MonoBehaviour 
{
	public bool 					bPlayerGoal;
	public GAME_Palais 				scrptGamePalais;
	public Transform				trsfParticleBlock;
	
	private float 					fTimerBlock;
	
	private bool					bBlock;
	
	private BoxCollider				bxCollider;
	
	// Use this for initialization
	void Start () 
	{
		if(trsfParticleBlock != null)
		{trsfParticleBlock.gameObject.active = false;
		}
		bxCollider = GetComponent<BoxCollider>();
		bBlock = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateBlock();
	}
	
	private void UpdateBlock()
	{
		if(fTimerBlock > 0)
		{
			fTimerBlock -= Time.deltaTime;
			if(fTimerBlock <= 0)
			{
				bBlock = false;
				bxCollider.center = new Vector3(0,0,0);
				if(trsfParticleBlock != null)
				{trsfParticleBlock.gameObject.active = false;
				}
			}
		}
	}
	
	public void Setup()
	{
		fTimerBlock = 0;
		bBlock = false;
		bxCollider = GetComponent<BoxCollider>();
		bxCollider.center = new Vector3(0,0,0);
		if(trsfParticleBlock != null)
		{trsfParticleBlock.gameObject.active = false;
		}
	}
	
	public void DeactivateParticles()
	{
		foreach(Transform child in transform)
		{
			child.gameObject.active = false;
		}
	}
	
	public void Block()
	{
		if(trsfParticleBlock != null)
		{trsfParticleBlock.gameObject.active = true;
		}
		// Blocking again during a block restarts the full 10 seconds rather than adding to the
		// time left.
		fTimerBlock = 10;
		bBlock = true;
		bxCollider.center = new Vector3(0.36f,0,0);
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		// Only an object carrying AiPalais counts, and only while no block is active.
		if(!bBlock && collision.transform.GetComponent<AiPalais>() != null)
		{
			scrptGamePalais.EnemyWon(bPlayerGoal);
		}
	}
}
