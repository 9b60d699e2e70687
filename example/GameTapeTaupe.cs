// Example host's mini game 4 (TapeTaupe): its own parts and values.
using UnityEngine;

public static partial class Scenes
{
	static LANROREX_Game GameTapeTaupe(LANROREX_Variables _scrptVariables)
	{
		GAME_TapeTaupe scrptGame = MiniGame<GAME_TapeTaupe>(_scrptVariables, 4, new[] { 50, 100, 150 });
		return scrptGame;
	}
}
