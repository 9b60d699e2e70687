/*
 * Keeps one inactive template instance per tgoBonus prefab, created in Start, and clones those
 * templates on request. CreateBonus allows at most two live clones, counted in iNbBonus and listed
 * in alCreatedBonus, and BonusIsDestroyed and Reset release them. Show instead activates a
 * template itself in front of the camera.
 */
using UnityEngine;
using System.Collections;

public class LANROREX_Bonus : MonoBehaviour
{
	public GameObject[] tgoBonus;
	private AiBonus scrptCurrentBonus;
	
	//List
	private ArrayList alCreatedBonus;
	
	//Bonus pool
	private AiBonus[] scrptBonusInstantiated;
	private Transform[] tTrsfBonusInstantiated;
	
	private LANROREX_Variables	scprtVariables;
	private Transform	trsfCamera;
	private int	iNbBonus;
	
	void Start()
	{	
		alCreatedBonus = new ArrayList();

		scprtVariables = GameObject.FindGameObjectWithTag("ScriptVariables").GetComponent<LANROREX_Variables>();
		trsfCamera = scprtVariables.scrptCamera.transform;
		
		//Bonus pool
		tTrsfBonusInstantiated = new Transform[tgoBonus.Length];
		scrptBonusInstantiated = new AiBonus[tgoBonus.Length];
		for ( int i = tgoBonus.Length, j = 0 ; j < i ; j++)
		{
			tTrsfBonusInstantiated[j] = (Instantiate(tgoBonus[j]) as GameObject).transform;
			tTrsfBonusInstantiated[j].gameObject.active = false;
			scrptBonusInstantiated[j] = tTrsfBonusInstantiated[j].GetComponent<AiBonus>();
		}
	}
	
	public AiBonus GetScprtBonus()
	{
		return scrptCurrentBonus;
	}
	
	public void BonusHitten()
	{
		scrptCurrentBonus = null;
	}
	
	public void BonusIsDestroyed(Transform trsfBonus)
	{
		iNbBonus--;
		alCreatedBonus.Remove(trsfBonus);
	}
	
	//Destroy all bonus when bugs occurs
	public void Reset()
	{
		foreach (Transform trsfTmp in alCreatedBonus)
		{
			if ( trsfTmp != null)
			{
				Destroy(trsfTmp.gameObject);
			}
		}
		iNbBonus = 0;
		
		alCreatedBonus.Clear();
	}
	
	public void Show(int _iBonus)
	{
		Transform trsfBonusToActivate = tTrsfBonusInstantiated[_iBonus];
		trsfBonusToActivate.gameObject.active = true;
		trsfBonusToActivate.rotation = trsfCamera.rotation;
		// Placed 0.4 units ahead of the camera, facing the same way.
		trsfBonusToActivate.position = trsfCamera.position + trsfCamera.forward * 0.4f;
	}
	
	public bool CanCreateBonus()
	{
		return true;
	}
	
	public AiBonus CreateBonus(int[] _tiPossibility, Statics.FunctionDelegateBonus _callBack, LANROREX_Game _scrptGame)
	{
		int iPossibilityLenght = _tiPossibility.Length;
		// Returns null when no possibilities are given or two clones are already live.
		if ( iPossibilityLenght > 0 && iNbBonus < 2)
		{
			// Integer Random.Range excludes its upper bound, so any entry of _tiPossibility can be
			// picked. That entry indexes the template array; for example, {3, 5} picks template 3
			// or 5.
			int iPossibity = Mathf.Clamp(Random.Range(0,iPossibilityLenght), 0, iPossibilityLenght-1);
			
			if ( tTrsfBonusInstantiated[_tiPossibility[iPossibity]] != null)
			{
				iNbBonus++;
				
				int iBonusInstantiated = _tiPossibility[iPossibity];
				// Clones the inactive template rather than the prefab, so the clone is activated
				// right after.
				Transform trsfBonusTmp = Instantiate(tTrsfBonusInstantiated[iBonusInstantiated]) as	Transform;
				trsfBonusTmp.gameObject.active = true;
				AiBonus scrptBonusTmp = trsfBonusTmp.GetComponent<AiBonus>();
				scrptBonusTmp.Setup(_callBack , iBonusInstantiated, this, trsfCamera, scprtVariables.scrptParticles, _scrptGame);
				alCreatedBonus.Add(trsfBonusTmp); 
				
				return trsfBonusTmp.GetComponent<AiBonus>();
			}
			return null;	
		}
		return null;
	}
}
