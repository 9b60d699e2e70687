// Example host's mini game 6 (Palais): its own parts and values.
using UnityEngine;

public static partial class Scenes
{
	static LANROREX_Game GamePalais(LANROREX_Variables _scrptVariables)
	{
		GAME_Palais scrptGame = MiniGame<GAME_Palais>(_scrptVariables, 6, new[] { 50, 100, 150 });
		return scrptGame;
	}
}
