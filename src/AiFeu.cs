/*
 * Shows one traffic light at a time, red (0), orange (1) or green (2). InitFeu shows red and must
 * run before LightFeu, because LightFeu hides trsfCurFeu.
 */
using UnityEngine;

public class AiFeu : MonoBehaviour {
	
	// FEUX
	public Transform trsfFeuVert;
	public Transform trsfFeuOrange;
	public Transform trsfFeuRouge;
	
	private Transform trsfCurFeu;
	
	private int iCurFeu;
	
	private void Start () {

	}
	
	public void InitFeu()	{
		trsfFeuRouge.gameObject.active = true;
		trsfFeuOrange.gameObject.active = false;
		trsfFeuVert.gameObject.active = false;
		
		trsfCurFeu = trsfFeuRouge;
		
		iCurFeu = 0;
	}
	
	public void LightFeu(int _iFeu)	{
		
		// Calling it again with the current index does nothing. An index outside 0 to 2 hides
		// every light but still stores the index.
		if(iCurFeu != _iFeu)	{
			
			trsfCurFeu.gameObject.active = false;
			switch (_iFeu)	{
			case 0:
				trsfFeuRouge.gameObject.active = true;
				trsfCurFeu = trsfFeuRouge;
				break;
			case 1:
				trsfFeuOrange.gameObject.active = true;
				trsfCurFeu = trsfFeuOrange;
				break;
			case 2:
				trsfFeuVert.gameObject.active = true;
				trsfCurFeu = trsfFeuVert;
				break;
			}
			
			iCurFeu = _iFeu;
			
		}
		
	}

	private void Update () {
	
	}
}
