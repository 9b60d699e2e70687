// Example host's mini game 2 (CourseTube): its own parts and values.
using UnityEngine;

public static partial class Scenes
{
	static LANROREX_Game GameCourseTube(LANROREX_Variables _scrptVariables)
	{
		GAME_CourseTube scrptGame = MiniGame<GAME_CourseTube>(_scrptVariables, 2, new[] { 50, 100, 150 });
		return scrptGame;
	}
}
