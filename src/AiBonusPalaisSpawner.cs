/*
 * Places a bonus on a randomly chosen child point, shrinks it, and links it back through an added
 * AiBonusPalais. Only one bonus can be out at a time: DispatchBonus closes the slot and
 * ReleaseBonus reopens it.
 */
using UnityEngine;

public class AiBonusPalaisSpawner : MonoBehaviour 
{
	public Transform[]	trsfChild;

	private int 				iNbChild;
	private bool				bAvailable;
	
	// Use this for initialization
	void Start () 
	{
		bAvailable = true;	
		iNbChild = trsfChild.Length;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void DispatchBonus(AiBonus _scrptBonus, LANROREX_Variables _scrptVariables)
	{
		if(bAvailable)
		{
			bAvailable = false;
			// Integer Random.Range excludes its upper bound, so with three points the index is 0,
			// 1 or 2.
			int			iIndice = Random.Range(0,iNbChild);
			_scrptBonus.transform.position = trsfChild[iIndice].position;
			_scrptBonus.transform.rotation = trsfChild[iIndice].rotation;
			_scrptBonus.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			AiBonusPalais scrptBonusPalais = _scrptBonus.transform.gameObject.AddComponent<AiBonusPalais>();
			scrptBonusPalais.scrptVariables = _scrptVariables;
			scrptBonusPalais.scrptBonusPalaisSpawner = this;
		}
	}
	
	public bool IsDispatchBonusAvailable()
	{return bAvailable;
	}
	
	public void ReleaseBonus()
	{bAvailable = true;
	}
}
