// Example host's mini game 1 (CourseSimple): its own parts and values.
using UnityEngine;

public static partial class Scenes
{
	static LANROREX_Game GameCourseSimple(LANROREX_Variables _scrptVariables)
	{
		GAME_CourseSimple scrptGame = MiniGame<GAME_CourseSimple>(_scrptVariables, 1, new[] { 50, 100, 150 });
		return scrptGame;
	}
}
