/*
 * Keeps one dispatch slot for bonus objects. When the slot is free, DispatchBonus moves the given
 * bonus onto a randomly chosen editor-assigned spawn transform, makes it spin and swaps its box
 * collider for a trigger sphere, then holds the slot until ReleaseBonus frees it.
 * IsDispatchBonusAvailable lets callers check the slot first.
 */
using UnityEngine;

public class AiBonusSpawnerLancePierre : MonoBehaviour {
	
	// get from editor
	public Transform[] trsfBonuses;
	
	//local
	private int iNbChild;
	private bool bAvailable;
	
	// Use this for initialization
	void Start () {
		
		bAvailable = true;
		
		iNbChild = trsfBonuses.Length;
	
	}
	
	public void DispatchBonus(AiBonus _scrptBonus, LANROREX_Variables _scrptVariables)
	{
		if(bAvailable){
			
			bAvailable = false;
			
			// The int overload of Random.Range excludes its maximum, so with three spawn
			// transforms iIndice is 0, 1 or 2.
			int iIndice = Random.Range(0, iNbChild);
			
			_scrptBonus.transform.gameObject.layer = 16;
			
			_scrptBonus.transform.position = trsfBonuses[iIndice].position;
			_scrptBonus.transform.rotation = trsfBonuses[iIndice].rotation;
			
			_scrptBonus.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			_scrptBonus.transform.gameObject.AddComponent<AiRotate>();
			
			Destroy(_scrptBonus.transform.GetComponent<BoxCollider>());
			
			SphereCollider sCollider =_scrptBonus.transform.gameObject.AddComponent<SphereCollider>();
			
			sCollider.isTrigger = true;
			sCollider.radius = 1.0f;
		}
	}
	
	public bool IsDispatchBonusAvailable()
	{
		return bAvailable;
	}
	
	public void ReleaseBonus()
	{
		bAvailable = true;
	}
	// Update is called once per frame
	void Update () {
	
		
	
	}
}
