/*
 * At Start, fills each child transform with a goCoffre or goPiece instance and hands each its
 * LANROREX_Variables.
 */
using UnityEngine;
using System.Collections;

public class LANROREX_Coffres : MonoBehaviour
{
	public 	LANROREX_Variables scrptVariable;
	
	public 	GameObject 	goPiece;
	public 	GameObject 	goCoffre;
	
	private	ArrayList	alElements;
	
	void Start()
	{
		alElements = new ArrayList();
		foreach(Transform trsfTmp in transform)
		{
			GameObject goElmtTmp;
			
			float fRandom = Random.value;
			
			//Coffre = 25% chance
			if ( fRandom < 0.25f)
			{
				goElmtTmp = Instantiate(goCoffre, trsfTmp.position, trsfTmp.rotation) as GameObject;
			}
			else
			{
				//Piece
				goElmtTmp = Instantiate(goPiece, trsfTmp.position, trsfTmp.rotation) as GameObject;
				// goPiece instances are raised one unit along their own up axis.
				goElmtTmp.transform.Translate(0,1,0);
			}
			
			// Parented to the spawn point, so each element moves and is destroyed with it.
			goElmtTmp.transform.parent = trsfTmp;
			goElmtTmp.GetComponent<AiCoffre>().SetScrptVariable(scrptVariable);
			alElements.Add(goElmtTmp);
		}
	}
	
	void Update()
	{	
	}
}
