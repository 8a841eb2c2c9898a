// The story scenes, built with the engine stand-in: FirstTime (a picture tour before a world, or before
// the credits after the last one) and Tutorials (tips on pages swiped sideways).
using UnityEngine;

public static class StoryScenes
{
	public static void BuildFirstTime()
	{
		PersistentScene.Build();

		GameObject go = LevelScene.Obj("FirstTime", null, 0, 0);
		go.AddComponent<AudioSource>();
		MB_FirstTime tour = go.AddComponent<MB_FirstTime>();
		LevelScene.Fonts(tour.m_style01);
		tour.m_fadeBackground = LevelScene.Tex("FirstTime_Fade");
		tour.m_background.m_position = LevelScene.R(0, 0, 640, 960);
		LevelScene.Button(tour.m_start, "Button_Start", 440, 840, 180, 90);
		tour.m_fadeSpeed = 1;
		// The picture is drawn larger and panned: from its top left to its bottom right, then whole.
		tour.m_points = new MB_FirstTime.MB_Point[]
		{
			new MB_FirstTime.MB_Point { m_position = new Vector2(0, 0), m_zoom = 1.5f },
			new MB_FirstTime.MB_Point { m_position = new Vector2(-320, -480), m_zoom = 1.5f },
			new MB_FirstTime.MB_Point { m_position = new Vector2(0, 0), m_zoom = 1 },
		};
	}

	public static void BuildTutorials()
	{
		PersistentScene.Build();

		MB_Tutorial tips = LevelScene.Obj("Tutorial", null, 0, 0).AddComponent<MB_Tutorial>();
		LevelScene.Fonts(tips.m_style01);
		tips.m_background = LevelScene.Tex("Tutorial_Background");
		tips.m_underLine = LevelScene.Tex("Tutorial_Underline");
		tips.m_cursorDot = LevelScene.Tex("Tutorial_Dot");
		tips.m_cursorDotActive = LevelScene.Tex("Tutorial_Dot_Active");
		tips.m_cursorStart = LevelScene.R(290, 880, 20, 20);
		tips.m_cursorDelta = 20;
		LevelScene.Button(tips.m_start, "Button_Back", 20, 860, 140, 80);
		LevelScene.Picture(tips.m_title, "Tutorial_Title", 0, 20, 640, 100);
		tips.m_touchRect = LevelScene.R(0, 120, 640, 720);
		// Three tips a page, two pages: tips 0 to 5 of the TUTORIALS texts.
		tips.m_indexes = new int[] { 0, 1, 2, 3, 4, 5 };
		tips.m_pictures = new Texture2D[6];
		for (int i = 0; i < 6; i++)
			tips.m_pictures[i] = LevelScene.Tex("Tutorial_Tip_0" + (i + 1));
		tips.m_underlines = new Rect[3];
		tips.m_texts = new Rect[3];
		tips.m_images = new Rect[3];
		for (int i = 0; i < 3; i++)
		{
			tips.m_images[i] = LevelScene.R(40, 140 + i * 240, 160, 160);
			tips.m_texts[i] = LevelScene.R(220, 140 + i * 240, 380, 160);
			tips.m_underlines[i] = LevelScene.R(40, 340 + i * 240, 560, 10);
		}
	}
}
