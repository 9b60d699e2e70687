// Example host's mini game 5 (LancePierre): its own parts and values.
using UnityEngine;

public static partial class Scenes
{
	static LANROREX_Game GameLancePierre(LANROREX_Variables _scrptVariables)
	{
		GAME_LancePierre scrptGame = MiniGame<GAME_LancePierre>(_scrptVariables, 5, new[] { 50, 100, 150 });
		return scrptGame;
	}
}
