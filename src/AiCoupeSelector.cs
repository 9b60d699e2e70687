/*
 * Shows the trophy model matching a 1-based rank together with a particle effect, or hides both
 * for rank zero or below.
 */
using UnityEngine;

public class AiCoupeSelector : MonoBehaviour
{
	public Transform[] tTrsfCoupes;
	public Transform 	trsfParticle;
	
	private int iCurTrophy = -1;
	
	private void Start ()
	{
		animation ["idle"].speed = 2.0f;
	}
	
	private void Update ()
	{
	}
	
	public void Activate ( bool _b )
	{
		// Toggles only when a trophy is currently shown.
		if (iCurTrophy != -1)
		{
			tTrsfCoupes [ iCurTrophy].gameObject.active = _b;
			trsfParticle.gameObject.active = _b;
		}
	}
	
	public void UpdateCoupe (int _iTrophy )
	{
		if ( iCurTrophy>=0)
			tTrsfCoupes [ iCurTrophy].gameObject.active = false;
		
		if ( _iTrophy > 0	)
		{
			// For example, rank 2 shows tTrsfCoupes[1] and stores 1.
			tTrsfCoupes [ _iTrophy - 1 ].gameObject.active = true;
			trsfParticle.gameObject.active = true;
			
			iCurTrophy = _iTrophy -1;
		}
		else
		{
			trsfParticle.gameObject.active = false;
			iCurTrophy = -1;
		}
	}
	
}
