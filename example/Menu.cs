// Example host's Menu scene.
using UnityEngine;

public static partial class Scenes
{
	static void Menu()
	{
	}
}
