// Registers what the Unity project held in its build settings and Resources: the layers, the
// scenes (built in code) and the prefabs.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterLayer("TowTruck", 8);
		Engine.RegisterLayer("TowTruckConnect", 9);
		MenuScenes.Register();
		LevelScene.Register();
	}
}
