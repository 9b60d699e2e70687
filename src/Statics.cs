using UnityEngine;

// The call-back types shared by the HUD and the games.
public class Statics
{
	// a HUD button calls it with itself when it is clicked
	public delegate void FunctionDelegate(HUD_Element _scrptHUDElement);

	// a HUD_InGame button calls it with its index and its state
	public delegate void FunctionDelegateBtn(int _iButton, int _iState);

	// a bonus calls it with its type (LANROREX_Statics.eBonus)
	public delegate void FunctionDelegateBonus(int _iBonus);
}
