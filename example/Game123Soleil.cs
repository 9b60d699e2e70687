// Example host's mini game 0 (123Soleil): its own parts and values.
using UnityEngine;

public static partial class Scenes
{
	static LANROREX_Game Game123Soleil(LANROREX_Variables _scrptVariables)
	{
		GAME_123Soleil scrptGame = MiniGame<GAME_123Soleil>(_scrptVariables, 0, new[] { 50, 100, 150 });
		return scrptGame;
	}
}
