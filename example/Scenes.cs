// The scenes the scripts load, each built by its loader when loaded (a line is printed as it loads).
using System;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Add("Menus", MenusScene.Build);
		Add("FirstTime", StoryScenes.BuildFirstTime);
		Add("Tutorials", StoryScenes.BuildTutorials);
		for(int w = 1; w <= 6; ++w)
			for(int l = 1; l <= 4; ++l)
				Add("World_" + w.ToString("d2") + "_" + l.ToString("d2"), LevelScene.Build);
	}

	static void Add(string name, Action build)
	{
		Engine.RegisterScene(name, () => { Engine.Print("scene: " + name); build(); });
	}
}
