// The World_WW_LL scenes: one small level for every world and level, built with the engine stand-in.
// A climb of four wheels (standard, steam classic, steam spinning, fire) to the finish; in the sixth
// world's inverted levels the character goes down instead, over two valve wheels and their two gates.
// Beside the path: a wall of each type, pipes, one bonus of each type, a portal pair, a treasure and a
// mixed bonus. Units are pixels: the screen shows 640 x 960 of them around the camera.
using UnityEngine;

public static class LevelScene
{
	// Wheels are 300 apart; a tap while the character stands on top of a wheel lands it under the next.
	const float Gap = 300;

	/// <summary>
	/// Builds the whole level in one pass. PersistentScene.Build runs first. The scene name then
	/// picks the climbing or the inverted layout. The level parts go under one Data object. The
	/// character, water, scenery, camera, results page and HUD follow, in that order.
	/// </summary>
	public static void Build()
	{
		PersistentScene.Build();

		// The loaded scene's name is split on underscores, so "World_06_02" gives three parts with
		// "06" in the middle and counts as inverted. A name with two or four parts is never
		// inverted, whatever its world.
		string[] name = Application.loadedLevelName.Split('_');
		bool inverted = name.Length == 3 && name[1] == "06";

		Sprite("Background", null, 0, 0, 640, 960);
		Sprite("City", Obj("Backgrounds", null, 0, 0), 0, 0, 640, 960);
		Obj("Start", null, 0, -200);
		// When climbing, the finish sits 250 above the fourth wheel (3 × 300 + 250 = 1150). When
		// going down it sits at −900, one gap below the second valve.
		GameObject finish = Sprite("Finish", null, 0, inverted ? -3 * Gap : 3 * Gap + 250, 640, 40);
		// The banners are children of the 640 × 40 finish, so their position and size are
		// fractions of it: 0.3 to each side, and 0.3 of its width by its full height.
		Sprite("Banner_01", finish, -0.3f, 0, 0.3f, 1);
		Sprite("Banner_02", finish, 0.3f, 0, 0.3f, 1);

		// Every wheel, wall, pipe, bonus, portal and pickup below is parented to this object, so
		// the level's contents sit under one root, apart from the character and the water.
		GameObject data = Obj("Data", null, 0, 0);
		// The first wheel, at the origin, is the same in both layouts; the character is placed 30
		// above it.
		Wheel(data, "Wheel_01", MB_Wheel.MB_WheelType.MB_WheelTypeStandard, 2, 0);
		if (inverted)
		{
			// Going down, the two valves take the places of the climb's second and third wheels,
			// mirrored: 300 and 600 below the start wheel.
			Wheel(data, "SteamValve_01", MB_Wheel.MB_WheelType.MB_WheelTypeSteamClassic, 1, -Gap);
			Wheel(data, "SteamValve_02", MB_Wheel.MB_WheelType.MB_WheelTypeSteamClassic, 1, -2 * Gap);
			// The four walls form two rows 200 and 250 below the second valve (y −800 and −850).
			// Each row has two halves centred at ±60 and 120 wide, which meet at x 0 and together
			// span −120 to 120.
			Wall(data, "StandardValva_01", MB_Wall.MB_WallType.MB_WallTypeStandard, "Standard", -60, -2 * Gap - 200, 120, 30);
			Wall(data, "StandardValva_02", MB_Wall.MB_WallType.MB_WallTypeStandard, "Standard", 60, -2 * Gap - 200, 120, 30);
			Wall(data, "StandardValva_03", MB_Wall.MB_WallType.MB_WallTypeStandard, "Standard", -60, -2 * Gap - 250, 120, 30);
			Wall(data, "StandardValva_04", MB_Wall.MB_WallType.MB_WallTypeStandard, "Standard", 60, -2 * Gap - 250, 120, 30);
		}
		else
		{
			Wheel(data, "Wheel_02", MB_Wheel.MB_WheelType.MB_WheelTypeSteamClassic, 1, Gap);
			Wheel(data, "Wheel_03", MB_Wheel.MB_WheelType.MB_WheelTypeSteamSpinning, 1, 2 * Gap);
			// Wheel returns the component, so the fire wheel's extra fields can be set right after
			// it is built.
			MB_Wheel fire = Wheel(data, "Wheel_04", MB_Wheel.MB_WheelType.MB_WheelTypeSteamFire, 2, 3 * Gap);
			fire.m_fireStart = 270;
			fire.m_fireArc = 60;
			// The stars sit at y 190, 490 and 790, each 190 above wheel i and so between it and
			// the wheel 300 higher. They exist only in the climbing layout.
			for (int i = 0; i < 3; i++)
				Trigger<MB_Star>(Sprite("Star_0" + (i + 1), data, 0, i * Gap + 190), 40, "Star");
		}
		// The side walls are 40 wide and centred at ±300, so each spans 280 to 320 from the centre
		// and reaches its edge of the 640-wide screen.
		Wall(data, "Wall_Standard", MB_Wall.MB_WallType.MB_WallTypeStandard, "Standard", -300, 150, 40, 200);
		Wall(data, "Wall_Sliding", MB_Wall.MB_WallType.MB_WallTypeSliding, "Sliding", 300, 150, 40, 200);
		Wall(data, "Wall_Stuck", MB_Wall.MB_WallType.MB_WallTypeStuck, "Stuck", -300, 700, 40, 200).AddComponent<FixedJoint>();
		Wall(data, "Wall_Magic", MB_Wall.MB_WallType.MB_WallTypeMagic, "Magic", 300, 700, 40, 200).AddComponent<FixedJoint>();
		GameObject steam = Wall(data, "Wall_Steam", MB_Wall.MB_WallType.MB_WallTypeSteam, "Steam", 300, 1000, 40, 120);
		steam.AddComponent<MB_Animation>().m_tileX = 4;
		// The particle emitter sits on a child at the wall's centre, under the wall in the
		// hierarchy.
		Obj("Steam", steam, 0, 0).AddComponent<ParticleEmitter>();
		// The pipes are 300 tall at y 420, so they span 270 to 570 and fill the space between the
		// lower walls (50 to 250) and the upper ones (600 to 800). The right pipe takes the
		// sliding type of the wall beside it; the left one keeps MB_Pipe's default.
		Sprite("Pipe_01", data, -300, 420, 40, 300).AddComponent<MB_Pipe>();
		Sprite("Pipe_02", data, 300, 420, 40, 300).AddComponent<MB_Pipe>().m_type = MB_Wall.MB_WallType.MB_WallTypeSliding;
		string[] bonuses = { "Jump", "Shield", "Time", "Mask", "Pub" };
		// Bonuses alternate sides, with even indexes on the left: index 0 at (−220, 80), index 1
		// at (220, 280), and so on up to index 4 at (−220, 880).
		for (int i = 0; i < bonuses.Length; i++)
		{
			MB_Bonus bonus = Trigger<MB_Bonus>(Sprite("Bonus_" + bonuses[i], data, i % 2 == 0 ? -220 : 220, 80 + i * 200), 50, "Bonus");
			Sprite("Back", bonus.gameObject, 0, 0);
			// The type is the array index cast to the enum, so the names in bonuses must stay in
			// MB_BonusType's order. Otherwise the texture names and the type disagree.
			bonus.m_type = (MB_Bonus.MB_BonusType)i;
			bonus.m_name = "Bonus_" + bonuses[i];
			bonus.m_timeMax = 10;
			// Both textures are built from the bonus's name: "Time" gives "Bonus_Time_Back" and
			// "Bonus_Time_Front".
			bonus.m_anim01 = Tex("Bonus_" + bonuses[i] + "_Back");
			bonus.m_anim02 = Tex("Bonus_" + bonuses[i] + "_Front");
		}
		// The portal sprites are scaled to 80 × 80, so a trigger of 1 in local units covers the
		// whole sprite. No sound is passed, so they get no AudioSource.
		MB_Portal portal1 = Trigger<MB_Portal>(Sprite("Portal_01", data, -220, 250, 80, 80), 1, null);
		MB_Portal portal2 = Trigger<MB_Portal>(Sprite("Portal_02", data, 220, 850, 80, 80), 1, null);
		foreach (MB_Portal p in new MB_Portal[] { portal1, portal2 })
		{
			// Each portal is linked to the other, which makes the pair two-way.
			p.m_connectedPortal = p == portal1 ? portal2 : portal1;
			// The normal scale repeats the 80 × 80 scale the sprites were given just above.
			p.m_normalScale = new Vector3(80, 80, 1);
			p.m_deltaScale = new Vector3(8, 8, 0);
			p.m_speedScale = 180;
			p.m_speedRotation = 90;
		}
		Trigger<MB_Treasure>(Sprite("Treasure", data, 220, 550), 50, "Treasure");
		Trigger<MB_MixedBonus>(Sprite("MixedBonus", data, -220, 550), 50, "MixedBonus");

		Character();

		// When climbing, the water starts 600 below the start. When going down, it starts 900
		// above it. In both cases it is on the side the character moves away from.
		GameObject water = Sprite("Water", null, 0, inverted ? 3 * Gap : -2 * Gap);
		BoxCollider box = Box(water, 640, 1000, true);
		// Moving the 1000-tall trigger's centre 500 down puts its top edge at the water object's
		// origin, so the whole body of water lies below that line.
		box.center = new Vector3(0, -500, 0);
		MB_Water w = water.AddComponent<MB_Water>();
		w.m_speedStart = 20;
		w.m_speedEnd = 60;
		w.m_timerAccel = 10;
		w.m_timerWait = 3;
		w.m_smokesAnim = new MB_Water.MB_Smoke[2];
		// Two smokes, at x −150 and 150 on the water, each a 100 × 100 sprite. 1 + i gives them
		// m_timeMax 1 and 2. The array is sized to two before the loop fills it.
		for (int i = 0; i < 2; i++)
		{
			Sprite("Smoke_0" + (i + 1), water, i == 0 ? -150 : 150, 0, 100, 100);
			w.m_smokesAnim[i] = new MB_Water.MB_Smoke { m_minScale = 0.8f, m_maxScale = 1.2f, m_timeMax = 1 + i };
		}
		// The bubble starts 200 below the water's surface line.
		Sprite("Bubble", water, 0, -200).AddComponent<MB_WaterBubble>().m_speedMax = 80;

		MB_Scenery scenery = Sprite("Scenery", null, 0, 0).AddComponent<MB_Scenery>();
		scenery.m_textures = new Texture2D[] { Tex("Scenery_Cloud"), Tex("Scenery_Balloon") };
		scenery.m_timeDelta = 4;
		scenery.m_speed = 60;

		GameObject camera = Obj("Main Camera", null, 0, 0);
		camera.AddComponent<Camera>();
		// The camera stays at the origin but is moved to z −10, in front of everything built at z
		// 0.
		camera.transform.position = new Vector3(0, 0, -10);

		// The results page starts before the game object hides it: it takes the HUD's styles then.
		Results();
		// MB_Game and MB_Game_Hud are added to the same "Game" object.
		Hud(Obj("Game", null, 0, 0));
	}

	// ---- the parts ----

	static MB_Wheel Wheel(GameObject data, string name, MB_Wheel.MB_WheelType type, int size, float y)
	{
		// Every wheel has x 0, so all wheels stand in one column under Data, told apart only by y.
		GameObject go = Obj(name, data, 0, y);
		// The trigger stays inside the rim, so a character standing on the wheel is out of it at any angle.
		Box(go, 90, 90, true);
		// Substring(12) drops the 12-character "MB_WheelType" prefix of the enum name, so
		// MB_WheelTypeSteamFire gives "Wheel_SteamFire". A type name shorter than 12 characters
		// would throw here.
		Sprite("Main", go, 0, 0, 200, 200).renderer.material.mainTexture = Tex("Wheel_" + type.ToString().Substring(12));
		MB_Wheel wheel = go.AddComponent<MB_Wheel>();
		wheel.m_type = type;
		wheel.m_size = size;
		return wheel;
	}

	/// <summary>
	/// Builds a sprite scaled to w × h, then adds a solid 1 × 1 box, which the scale stretches to
	/// the same w × h. m_name gets the texture argument. Each wall gets its own AudioSource, with a
	/// clip named "Wall".
	/// </summary>
	static GameObject Wall(GameObject data, string name, MB_Wall.MB_WallType type, string texture, float x, float y, float w, float h)
	{
		GameObject go = Sprite(name, data, x, y, w, h);
		Box(go, 1, 1, false);
		MB_Wall wall = go.AddComponent<MB_Wall>();
		wall.m_type = type;
		wall.m_name = texture;
		go.AddComponent<AudioSource>().clip = new AudioClip { name = "Wall" };
		return go;
	}

	/// <summary>
	/// The trigger's size is in local units, so on an unscaled sprite 50 means 50 pixels. The
	/// component is added last and returned, so the caller can fill in its fields.
	/// </summary>
	static T Trigger<T>(GameObject go, float size, string sound) where T : MonoBehaviour
	{
		Box(go, size, size, true);
		// A null sound leaves the object with no AudioSource at all.
		if (sound != null)
			go.AddComponent<AudioSource>().clip = new AudioClip { name = sound };
		return go.AddComponent<T>();
	}

	static void Character()
	{
		// The character is a root object 30 above the first wheel, with a rigidbody and a solid 40
		// × 40 box.
		GameObject go = Obj("Character", null, 0, 30);
		go.AddComponent<Rigidbody>();
		Box(go, 40, 40, false);
		MB_Character character = go.AddComponent<MB_Character>();
		// Nine sprites each: plain, in the diving suit (water mask), in the inverted levels.
		character.m_sprites = new MB_Character.MB_CharacterSprite[27];
		// i / 9 picks the prefix and i % 9 the two-digit frame number. For example, i = 13 gives
		// "Char_Scaph_04_01" and i = 26 gives "Char_Inv_08_01".
		for (int i = 0; i < 27; i++)
			character.m_sprites[i] = new MB_Character.MB_CharacterSprite { m_texture = Tex(new string[] { "Char_", "Char_Scaph_", "Char_Inv_" }[i / 9] + (i % 9).ToString("d2") + "_01"), m_size = new Vector2(2, 1) };
		character.m_jumpSpeed = 500;
		character.m_gravity = 500;
		character.m_jumpStandard = new Vector2(150, 300);
		character.m_jumpStuck = new Vector2(300, 300);
		character.m_slideFactor = 100;
		Sprite("Char", go, 0, 0).AddComponent<MB_Animation>();
		Sprite("Number", go, 0, 50, 30, 30);
		Sprite("Shield_01", go, 0, 0, 80, 80);
		Sprite("Shield_02", go, 0, 0, 80, 80).AddComponent<MB_Animation>();
		Obj("Sound_Jump", go, 0, 0).AddComponent<AudioSource>().clip = new AudioClip { name = "Jump" };
		Obj("Sound_OnWheel", go, 0, 0).AddComponent<AudioSource>().clip = new AudioClip { name = "OnWheel" };
	}

	static void Hud(GameObject go)
	{
		go.AddComponent<MB_Game>();
		MB_Game_Hud hud = go.AddComponent<MB_Game_Hud>();
		hud.m_depth = 2;
		// Fonts gives the three styles Font01, Font02 and Font03, in that order.
		Fonts(hud.m_style01, hud.m_style02, hud.m_style03);
		Picture(hud.m_backgroundUpLeft, "Hud_Top", 0, 0, 640, 90);
		// The left panel and its glass share one rect, which runs under the top bar from y 90 to
		// 510.
		hud.m_backgroundLeft.m_position = hud.m_backgroundLeftGlass.m_position = R(0, 90, 60, 420);
		Picture(hud.m_finish, "Hud_Finish", 10, 100, 40, 40);
		hud.m_finishInv = R(10, 460, 40, 40);
		hud.m_cursor.m_position = R(15, 0, 30, 30);
		// The cursor's two y values match the rows of m_finishInv (460) and the finish picture
		// (100).
		hud.m_cursorPosY = new Vector2(460, 100);
		// The gauge bar runs from y 140 to 440, and its cap takes the next 20, up to 460.
		hud.m_percentGaugeB.m_position = R(20, 140, 20, 300);
		hud.m_percentGaugeC.m_position = R(20, 440, 20, 20);
		hud.m_percentGaugeA_Full = Tex("Gauge_Bottom");
		hud.m_percentGaugeB_Full = Tex("Gauge_Bar");
		hud.m_percentGaugeC_Full = Tex("Gauge_Top_01");
		hud.m_percentGaugeD_Full = Tex("Gauge_Top_02");
		hud.m_gaugeAnimFps = 4;
		hud.m_flashBackground = Tex("Flash");
		hud.m_timer = R(70, 20, 150, 50);
		hud.m_bonuses = new Rect[4];
		// Four bonus slots, 60 apart in the top bar: x 230, 290, 350 and 410, each 50 wide.
		for (int i = 0; i < 4; i++)
			hud.m_bonuses[i] = R(230 + i * 60, 20, 50, 50);
		Button(hud.m_pause, "Button_Pause", 570, 15, 60, 60);
		Button(hud.m_restart, "Button_Restart", 500, 15, 60, 60);
		Button(hud.m_bonusEnable, "Button_Bonus", 10, 870, 80, 80);
		Picture(hud.m_pauseBackground, "Pause_Background", 0, 0, 640, 960);
		// Scaled by 1.6 about the corner: (120, 200, 400, 60) on screen.
		hud.m_pauseTitle = R(74, 124, 250, 38);
		// The pause buttons are stacked 100 apart from y 320 and centred: (640 − 300) / 2 = 170.
		Button(hud.m_pauseContinue, "Button_Continue", 170, 320, 300, 80);
		Button(hud.m_pauseRestart, "Button_Restart_Level", 170, 420, 300, 80);
		Button(hud.m_pauseLevel, "Button_Levels", 170, 520, 300, 80);
		Button(hud.m_pauseMenu, "Button_Menu", 170, 620, 300, 80);
		hud.m_pauseSpeed = 3000;
		Picture(hud.m_messageGo, "Hud_Go", 170, 380, 300, 200);
		hud.m_messageRect = hud.m_levelRect = R(120, 380, 400, 200);
		Picture(hud.m_windowBackg, "Window_Shade", 0, 0, 640, 960);
		Picture(hud.m_windowBackground, "Window_Background", 40, 120, 560, 760);
		hud.m_windowCoinsText = R(380, 140, 120, 50);
		Picture(hud.m_windowCoinsIcon, "Icon_Coins", 510, 140, 50, 50);
		Button(hud.m_windowBuyAll, "Button_Buy_All", 60, 780, 250, 70);
		Button(hud.m_windowBack, "Button_Back", 330, 780, 250, 70);
		hud.m_itemBonusText = R(470, 220, 100, 30);
		hud.m_itemBonusDesc = R(180, 220, 250, 70);
		hud.m_itemIcon.m_position = R(70, 210, 100, 100);
		hud.m_itemBonusCoins = R(200, 290, 100, 40);
		Picture(hud.m_itemCoinsIcon, "Icon_Coins", 300, 290, 40, 40);
		hud.m_itemBuy = new MB_Menu_Button[4];
		// Each buy button is constructed from hud.m_pause, but Button then gives it a fresh style
		// and its own rect. All four start at the same rect, with m_deltay set to 130 next.
		for (int i = 0; i < 4; i++)
			hud.m_itemBuy[i] = Button(new MB_Menu_Button(hud.m_pause), "Button_Buy_0" + (i + 1), 440, 280, 130, 50);
		hud.m_deltay = 130;
		Button(hud.m_mixCancel, "Button_Mix_Ok", 270, 780, 100, 80);
		Picture(hud.m_mixBackground, "Mix_Background", 40, 120, 560, 760);
		Picture(hud.m_mixIcon, "Mix_Icon", 270, 140, 100, 100);
		hud.m_mixTitle = R(60, 250, 520, 50);
		hud.m_mixTitleSub = R(60, 300, 520, 40);
		hud.m_mixFoot = R(60, 720, 520, 40);
		Picture(hud.m_mixItemRect, "Mix_Row", 60, 350, 520, 80);
		// Each of the three mix arrays holds two identical rects.
		hud.m_mixItemNb = new Rect[] { R(80, 370, 60, 40), R(80, 370, 60, 40) };
		hud.m_mixItemIcon = new Rect[] { R(150, 360, 60, 60), R(150, 360, 60, 60) };
		hud.m_mixItemText = new Rect[] { R(220, 360, 340, 60), R(220, 360, 340, 60) };
		hud.m_mixdeltay = 90;
	}

	static void Results()
	{
		// The results object is built before the HUD, and its depth of 1 is below the HUD's 2.
		GameObject go = Obj("Results", null, 0, 0);
		Obj("Victory", go, 0, 0).AddComponent<AudioSource>().clip = new AudioClip { name = "Victory" };
		Obj("GameOver", go, 0, 0).AddComponent<AudioSource>().clip = new AudioClip { name = "GameOver" };
		MB_Game_Result r = go.AddComponent<MB_Game_Result>();
		r.m_depth = 1;
		r.m_cupOffItem = Tex("Cup_Off");
		r.m_cupOnItem = Tex("Cup_On");
		r.m_backgroundChar = R(20, 120, 220, 330);
		r.m_colorBlink = Color.red;
		// The chained assignment gives all three colours white.
		r.m_color01 = r.m_color02 = r.m_color03 = Color.white;
		r.m_colorSpeed = 180;
		Picture(r.m_backgroundScore, "Score_Background", 240, 100, 390, 380);
		Picture(r.m_inputCenter, "Input", 250, 110, 330, 50);
		r.m_inputName = R(250, 110, 330, 50);
		Picture(r.m_inputArrow, "Input_Arrow", 590, 120, 30, 30);
		// Scaled by 1.5 about the corner: (260, 40, 360, 60) on screen.
		r.m_worldRect = R(173, 26, 240, 40);
		r.m_levelComplete = R(260, 170, 360, 40);
		r.m_timeText = R(260, 215, 150, 40);
		r.m_time = R(420, 215, 200, 40);
		r.m_goalText = R(260, 260, 150, 40);
		r.m_goal = R(420, 260, 200, 40);
		r.m_coinsText = R(260, 305, 150, 40);
		r.m_coins = R(420, 305, 200, 40);
		r.m_scoreText = R(260, 360, 150, 50);
		r.m_score = R(420, 360, 200, 50);
		// Scaled by 0.7 and 0.8 about the corner: (260, 412, 300, 28) and (240, 442, 380, 32) on screen.
		r.m_stamp = R(370, 587, 429, 40);
		r.m_scoreSubmitted = R(299, 551, 475, 40);
		r.m_scoreSubmittedSpeed = 1;
		Picture(r.m_table, "Table", 0, 480, 640, 480);
		// Three cups, 100 apart, to the right of the treasure rect at x 180.
		r.m_cups = new Rect[] { R(280, 500, 80, 80), R(380, 500, 80, 80), R(480, 500, 80, 80) };
		r.m_treasureOn = Tex("Treasure_On");
		r.m_treasureOff = Tex("Treasure_Off");
		r.m_treasureRect = R(180, 500, 80, 80);
		r.m_character = R(20, 500, 200, 300);
		r.m_timers = new float[] { 1, 2, 3, 4 };
		Button(r.m_shop, "Button_Shop", 260, 620, 170, 100);
		// m_shopOver has the same texture and size as m_shop, but sits 200 further left.
		Button(r.m_shopOver, "Button_Shop", 60, 620, 170, 100);
		Button(r.m_pharmacy, "Button_Coins", 450, 620, 170, 100);
		Button(r.m_replay, "Button_Replay", 260, 740, 110, 100);
		Button(r.m_menu, "Button_Menu", 380, 740, 110, 100);
		Button(r.m_next, "Button_Next", 500, 740, 120, 100);
		Button(r.m_tutorialOver, "Button_Tutorial", 240, 740, 160, 100);
		r.m_replayOver = R(60, 740, 160, 100);
		r.m_menuOver = R(420, 740, 160, 100);
		r.m_failedOver = R(40, 500, 560, 100);
		r.m_achievement.m_position = R(170, 10, 300, 80);
		r.m_achievementTimerMax = 0.5f;
		r.m_achievementTimerSleep = 2;
		// A null texture leaves this button's style with no background.
		Button(r.m_buttonSwelen, null, 70, 860, 500, 80);
		// The share popup: a row each for Facebook, Twitter and the video.
		Picture(r.m_popupBackground, "Popup_Background", 40, 150, 560, 660);
		r.m_popupTransparent = Tex("Popup_Shade");
		r.m_popupTitle = R(60, 170, 520, 60);
		r.m_popupButtons = new MB_Menu_Button[3];
		string[] rows = { "Facebook", "Twitter", "Video" };
		for (int i = 0; i < 3; i++)
			r.m_popupButtons[i] = Button(new MB_Menu_Button(r.m_shop), "Button_" + rows[i], 60, 260, 520, 110);
		r.m_popupIcons01 = new Texture2D[] { Tex("Icon_Facebook"), Tex("Icon_Twitter"), Tex("Icon_Video") };
		r.m_popupIcons02 = Tex("Icon_Coins");
		r.m_popupItemIcon01 = R(80, 280, 70, 70);
		r.m_popupItemIcon02 = R(480, 280, 70, 70);
		r.m_popupItemText01 = R(170, 270, 300, 50);
		r.m_popupItemText02 = R(170, 320, 300, 40);
		r.m_popupItemDeltaY = 130;
		// A new int[3] starts as three zeros.
		r.m_popupIndexesNb = new int[3];
		r.m_popupThanks = R(60, 620, 520, 40);
		r.m_popupCoins = R(300, 660, 200, 50);
		Picture(r.m_popupCoinsIcon, "Icon_Coins", 510, 660, 50, 50);
		Button(r.m_popupOk, "Button_Ok", 250, 720, 140, 70);
		// The treasure popup.
		Picture(r.m_treasureBackground, "Treasure_Background", 40, 200, 560, 560);
		Picture(r.m_treasureIcon, "Treasure_Icon", 270, 220, 100, 100);
		r.m_treasureTitle = R(60, 330, 520, 50);
		r.m_treasureText01 = R(60, 390, 520, 100);
		r.m_treasureText02 = R(60, 500, 520, 40);
		r.m_treasureText03 = R(60, 550, 520, 40);
		r.m_treasureText04 = R(60, 600, 520, 40);
		Button(r.m_treasureNext, "Button_Treasure_Next", 100, 670, 280, 70);
		Button(r.m_treasureOk, "Button_Treasure_Ok", 400, 670, 140, 70);
	}

	// ---- building blocks, also used by the story scenes ----

	internal static Texture2D Tex(string name)
	{
		// Each call makes a new blank 64 × 64 texture that carries only the name, so two calls
		// with one name give two different textures.
		return new Texture2D(64, 64) { name = name };
	}

	internal static Rect R(float x, float y, float w, float h)
	{
		return new Rect(x, y, w, h);
	}

	internal static GameObject Obj(string name, GameObject parent, float x, float y, float sx = 1, float sy = 1)
	{
		// The parent is set before the position and scale, so x, y, sx and sy are local to it.
		// With a null parent the object stays at the root and they are world values.
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.transform.localScale = new Vector3(sx, sy, 1);
		return go;
	}

	// An object drawn with a texture of its own name.
	static GameObject Sprite(string name, GameObject parent, float x, float y, float sx = 1, float sy = 1)
	{
		GameObject go = Obj(name, parent, x, y, sx, sy);
		// The renderer's texture takes the object's own name, so "Back" under a bonus gets a
		// texture named "Back".
		go.AddComponent<Renderer>().material.mainTexture = Tex(name);
		return go;
	}

	static BoxCollider Box(GameObject go, float w, float h, bool trigger)
	{
		// The depth is always 1. Width and height are local, so the object's scale multiplies
		// them, as in Wall.
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(w, h, 1);
		box.isTrigger = trigger;
		return box;
	}

	internal static void Fonts(params GUIStyle[] styles)
	{
		// Style i loads "Fonts/Font0" + (i + 1), so a tenth style would ask for "Font010". `as
		// Font` yields null when the asset is missing or is not a font.
		for (int i = 0; i < styles.Length; i++)
			styles[i].font = Resources.Load("Fonts/Font0" + (i + 1)) as Font;
	}

	internal static MB_Menu_Button Button(MB_Menu_Button button, string texture, float x, float y, float w, float h)
	{
		// The style is replaced by a fresh GUIStyle, so any style the passed button already had is
		// dropped.
		button.m_style = new GUIStyle();
		button.m_style.normal.background = texture == null ? null : Tex(texture);
		button.m_position = R(x, y, w, h);
		return button;
	}

	internal static void Picture(MB_Menu.MB_Menu_Texture picture, string texture, float x, float y, float w, float h)
	{
		// The texture is always made from the given name, and the rect is set beside it.
		picture.m_texture = Tex(texture);
		picture.m_position = R(x, y, w, h);
	}
}
