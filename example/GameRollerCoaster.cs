// Example host's mini game 3 (RollerCoaster): its own parts and values.
using UnityEngine;

public static partial class Scenes
{
	static LANROREX_Game GameRollerCoaster(LANROREX_Variables _scrptVariables)
	{
		GAME_RollerCoaster scrptGame = MiniGame<GAME_RollerCoaster>(_scrptVariables, 3, new[] { 50, 100, 150 });
		return scrptGame;
	}
}
