// The Menus scene: the Menu object (MB_Menu) with one child per screen and an FPS counter. Rects are in the
// scripts' 640 x 960 design coordinates; the screens shown together do not overlap their controls.
using UnityEngine;
using static PersistentScene;

public static class MenusScene
{
	/// <summary>
	/// PersistentScene.Build runs first. Then a "Menu" object gets MB_Menu, its styles and fonts,
	/// and one child per screen in a fixed order. The FPS counter is built last, as a separate root
	/// object.
	/// </summary>
	public static void Build()
	{
		PersistentScene.Build();

		GameObject go = new GameObject("Menu");
		MB_Menu menu = go.AddComponent<MB_Menu>();
		// Styles and colours are paired by index, and style i gets font i + 1: style 2 gets font 2
		// with dark red text. Both arrays must stay at seven entries in this order.
		GUIStyle[] styles = { menu.m_style01, menu.m_style02, menu.m_style03, menu.m_style04, menu.m_style05, menu.m_style06, menu.m_style07 };
		Color[] colors = { Color.white, new Color(0.35f, 0.02f, 0.02f), Color.black, Color.black, Color.white, Color.red, Color.black };
		for(int i = 0; i < 7; ++i)
		{
			styles[i].font = LoadFont(i + 1);
			styles[i].normal.textColor = colors[i];
		}
		// Each font's small and medium fields get the same font.
		menu.m_fonts01_Small = menu.m_fonts01_Medium = LoadFont(1);
		menu.m_fonts02_Small = menu.m_fonts02_Medium = LoadFont(2);
		menu.m_fonts03_Small = menu.m_fonts03_Medium = LoadFont(3);
		menu.m_fonts04_Small = menu.m_fonts04_Medium = LoadFont(4);
		menu.m_fonts05_Small = menu.m_fonts05_Medium = LoadFont(5);
		menu.m_fonts06_Small = menu.m_fonts06_Medium = LoadFont(6);
		menu.m_fonts07_Small = menu.m_fonts07_Medium = LoadFont(7);
		menu.m_background = Pic("Menu_Background", 0, 0, 640, 960);
		menu.m_clouds = Tex("Clouds");
		menu.m_cloudSpeed = 10f;
		menu.m_lights = new MB_Menu.MB_Menu_Texture[6];
		// One full-screen light picture per world, named Light_World_1 to Light_World_6.
		for(int w = 0; w < 6; ++w)
			menu.m_lights[w] = Pic("Light_World_" + (w + 1), 0, 0, 640, 960);

		MB_Menu_Intro intro = Child(go, "Menu_Intro").AddComponent<MB_Menu_Intro>();
		intro.m_background = Tex("Splash");
		intro.m_logo = Pic("Logo", 120, 330, 400, 300);

		// The screens are added to the Menu object in this order: intro, main, level select,
		// boards, store, settings and credits.
		MainScreen(Child(go, "Menu_Main").AddComponent<MB_Menu_Main>());
		Level(Child(go, "Menu_Level_01").AddComponent<MB_Menu_Level>());
		Boards(go);
		Store(Child(go, "Menu_Store").AddComponent<MB_Menu_Store>());
		Settings(Child(go, "Menu_Settings").AddComponent<MB_Menu_Settings>());
		Credits(Child(go, "Menu_Credits").AddComponent<MB_Menu_Credits>());

		// The counter sits on its own root object, drawn at (10, 10), with depth −2.
		MB_FPSCounter fps = new GameObject("FPSCounter").AddComponent<MB_FPSCounter>();
		fps.m_depth = -2;
		fps.m_position = new Vector2(10, 10);
	}

	static void MainScreen(MB_Menu_Main main)
	{
		// DrawText scales these about the corner (1.2 and 0.7 for the last two): on screen they land at
		// (20, 40, 600, 80), (20, 120, 600, 90) and (20, 210, 600, 40).
		main.m_title = new Rect(20, 40, 600, 80);
		main.m_titlePym = new Rect(16, 99, 500, 75);
		main.m_titleSub = new Rect(27, 299, 857, 57);
		main.m_titleTexture = Pic("Title", 20, 40, 600, 210);
		main.m_character = new Rect(20, 300, 200, 300);
		main.m_characterOff = new Texture2D[] { Tex("Character_01_Idle"), Tex("Character_02_Idle") };
		main.m_characterOn = new Texture2D[] { Tex("Character_01_Blink"), Tex("Character_02_Blink") };
		// The three big buttons form a column at x 240: Play from 300 to 420, Store from 440 to
		// 540, and the leaderboard from 560 to 660.
		main.m_play = Button("Play", 240, 300, 260, 120);
		main.m_store = Button("Store", 240, 440, 260, 100);
		main.m_leaderBoard = Button("LeaderBoard", 240, 560, 260, 100);
		// The bottom row of round buttons uses 90-wide slots 110 apart: x 20, 130, 240 and 350.
		main.m_settings = Button("Settings", 20, 850, 90, 90);
		main.m_tutorial = Button("Tutorial", 130, 850, 90, 90);
		main.m_giftiz = Button(null, 240, 850, 90, 90);
		main.m_face2 = Button("FaceBook_Connect", 350, 850, 90, 90);
		string[] giftiz = { "Invisible", "Naked", "Badge", "Warning" };
		Texture2D[] states = new Texture2D[8];
		// The first four states take the plain names and the last four add "_Pressed". For
		// example, i = 6 gives the Badge texture with the "_Pressed" suffix.
		for(int i = 0; i < 8; ++i)
			states[i] = Tex("Giftiz_" + giftiz[i % 4] + (i < 4 ? "" : "_Pressed"));
		main.m_textureInvisible = states[0]; main.m_textureNaked = states[1]; main.m_textureBadge = states[2]; main.m_textureWarning = states[3];
		main.m_textureInvisiblea = states[4]; main.m_textureNakeda = states[5]; main.m_textureBadgea = states[6]; main.m_textureWarninga = states[7];

		// The social banner: its button and panel slide up together in the right column; inside the panel's
		// group the links sit below the button, off the screen while it is closed.
		main.m_banner = Button("Banner", 530, 850, 90, 90);
		main.m_bannerCenter = Pic("Banner_Panel", 530, 0, 90, 400);
		main.m_bannerSpeed = 800f;
		main.m_bannerXMax = 420f;
		// The four links are stacked 75 apart, at y 90, 165, 240 and 315.
		main.m_raptr = Button("Raptr", 5, 90, 80, 70);
		main.m_gameCenter = Button("GameCenter", 5, 165, 80, 70);
		main.m_faceBook = Button("FaceBook", 5, 240, 80, 70);
		main.m_twitter = Button("Twitter", 5, 315, 80, 70);
		// The three alternative rects leave out the second slot and spread the other links 100
		// apart, at y 90, 190 and 290.
		main.m_raptrNoGameCenter = new Rect(5, 90, 80, 70);
		main.m_faceBookNoGameCenter = new Rect(5, 190, 80, 70);
		main.m_twitterNoGameCenter = new Rect(5, 290, 80, 70);

		// News: the ball with the unread count, and its popup.
		main.m_popupBall = Button("News", 530, 300, 90, 90);
		// The count badge overlaps the ball's top-right corner: the ball spans x 530 to 620 and y
		// 300 to 390, and the badge spans 590 to 630 and 290 to 330.
		main.m_popupItemIcon = Pic("News_Count", 590, 290, 40, 40);
		main.m_popupNb = new Rect(590, 290, 40, 40);
		main.m_popupBackground = Pic("News_Popup", 40, 420, 560, 400);
		main.m_popupTitle = new Rect(60, 430, 470, 60);
		main.m_popupCancel = Button("News_Close", 540, 430, 50, 50);
		main.m_popupPoint = Pic("News_Point", 60, 505, 20, 20);
		// Each news line is 80 tall, with 90 set as the step between lines.
		main.m_popupItemText = new Rect(90, 495, 490, 80);
		main.m_popupItemDeltay = 90f;

		// The notice that the save server could not be reached.
		main.m_poppopBackground = Pic("Notice_Popup", 60, 300, 520, 360);
		main.m_poppopText = new Rect(80, 320, 480, 220);
		// The OK button sits near the bottom of the 300 to 660 notice, centred: (640 − 200) / 2 =
		// 220.
		main.m_poppopB = Button("Notice_OK", 220, 560, 200, 80);

		main.m_colorBlink = new Color(1f, 0.5f, 0f);
		main.m_colorSpeed = 180f;
	}

	// One page of the level select; MB_Menu.Start clones it for the other worlds.
	static void Level(MB_Menu_Level level)
	{
		level.m_depth = 1;	// under the clones, which draw their pages over the background this one draws
		level.m_background = Tex("Level_Background");
		level.m_photo01 = Tex("Level_Photo");
		level.m_photo02 = Tex("Level_Photo_Treasure");
		level.m_back = Button("Back", 20, 850, 90, 90);
		level.m_touchRect = new Rect(0, 110, 640, 720);
		level.m_scrollSpeed = 0.0005f;	// pages per pixel of swipe, before Start's factor 7: 300 pixels turn a page

		// A card: the level button at m_photos[i] (its top centre), the rest relative to the card's corner.
		level.m_button = Button(null, 0, 0, 260, 280);
		// A card's button is 260 wide, so the card at x 170 spans 40 to 300 and the one at 470
		// spans 340 to 600, with rows 300 apart.
		level.m_photos = new Vector2[] { new Vector2(170, 120), new Vector2(470, 120), new Vector2(170, 420), new Vector2(470, 420) };
		level.m_level = Text(10, 10, 240, 40);
		level.m_cup = Pic("Cup", 190, 60, 60, 60);
		level.m_cupOff = Pic("Cup_Off", 190, 60, 60, 60);
		level.m_cupOnItem = Tex("Cup_Item");
		// Three cup slots, 50 apart, on the card.
		level.m_cups = new Rect[] { new Rect(20, 70, 40, 40), new Rect(70, 70, 40, 40), new Rect(120, 70, 40, 40) };
		level.m_padLock = Pic("PadLock", 80, 90, 100, 100);
		level.m_coin = Tex("Coin");
		level.m_coinRect = new Rect(100, 170, 60, 60);
		level.m_timeT = Text(20, 170, 100, 30);
		level.m_time = Text(120, 170, 120, 30);
		level.m_scoreT = Text(20, 210, 100, 30);
		level.m_score = Text(120, 210, 120, 30);

		// Tabs of the five worlds (the sixth, the treasure world, has none): two number pictures each.
		level.m_worlds = new MB_Menu_Button[5];
		level.m_worldsNumbersRect = new Rect[5];
		level.m_worldsNumbers = new Texture2D[10];
		// Tabs start at x 15 + 125w, giving 15, 140, 265, 390 and 515; the last ends at 625. The
		// numbers go in pairs: index 2w is plain and 2w + 1 is active, so world 3 uses 4 and 5.
		for(int w = 0; w < 5; ++w)
		{
			level.m_worlds[w] = Button("World_" + (w + 1), 15 + w * 125, 20, 110, 80);
			level.m_worldsNumbersRect[w] = new Rect(15 + w * 125, 20, 110, 80);
			level.m_worldsNumbers[w * 2] = Tex("World_" + (w + 1) + "_Number");
			level.m_worldsNumbers[w * 2 + 1] = Tex("World_" + (w + 1) + "_Number_Active");
		}
		level.m_worldBack = Tex("World_Tab");
		level.m_worldBackActive = Tex("World_Tab_Active");
		level.m_cursorDot = Tex("Dot");
		level.m_cursorDotActive = Tex("Dot_Active");
		level.m_cursorStart = new Rect(260, 875, 20, 20);
		level.m_cursorDelta = 10f;

		// The buy button, the special button and m_treasureNb share one rect, (170, 740, 300, 90).
		level.m_buy = Button("Buy_Worlds", 170, 740, 300, 90);
		level.m_special = Button(null, 170, 740, 300, 90);
		level.m_treasure = Tex("Treasure_Locked");
		level.m_treasureActive = Tex("Treasure");
		level.m_treasureNb = new Rect(170, 740, 300, 90);

		// The locked-world popup: two world packs and the trailer.
		level.m_popupTransparent = Tex("Popup_Shade");
		level.m_popupBackground = Pic("Worlds_Popup", 60, 200, 520, 560);
		level.m_popupText01 = Pic("Worlds_Popup_Text_1", 80, 280, 480, 70);
		level.m_popupText02 = Pic("Worlds_Popup_Text_2", 80, 350, 480, 70);
		level.m_popupButtonOff = Tex("Popup_Button_Off");
		// The three popup buttons are stacked 90 apart, at y 440, 530 and 620, inside the popup's
		// 200 to 760.
		level.m_popupButtons = new MB_Menu_Button[] { Button("Buy_Worlds_2_3", 100, 440, 440, 80), Button("Buy_Worlds_4_5", 100, 530, 440, 80), Button("Trailer", 100, 620, 440, 80) };
		level.m_popupCancel = Button("Popup_Close", 500, 210, 60, 60);
		level.m_colorBlink = new Color(1f, 0.5f, 0f);
		level.m_colorSpeed = 180f;
	}

	// The leaderboard and achievements screens, each with its scrolling window.
	static void Boards(GameObject go)
	{
		MB_Menu_LeaderBoard board = Child(go, "Menu_LeaderBoard").AddComponent<MB_Menu_LeaderBoard>();
		board.m_depth = 1;
		board.m_background = Tex("LeaderBoard_Background");
		board.m_window = Pic("LeaderBoard_Window", 20, 200, 600, 620);
		board.m_frameUp = Pic("LeaderBoard_Frame", 20, 115, 600, 85);
		board.m_allTextureOn = Tex("Tab_All_On");
		board.m_allTextureOff = Tex("Tab_All_Off");
		board.m_achTextureOn = Tex("Tab_Achievements_On");
		board.m_achTextureOff = Tex("Tab_Achievements_Off");
		// The two tab rects split the width with a 20 gap, at x 40 to 310 and 330 to 600.
		board.m_buttonAll = new Rect(40, 30, 270, 70);
		board.m_buttonAchievements = new Rect(330, 30, 270, 70);
		board.m_titleRankText = new Rect(40, 120, 120, 30);
		board.m_titleNameText = new Rect(170, 120, 260, 30);
		board.m_titleScoreText = new Rect(440, 120, 160, 30);
		board.m_titleRank = new Rect(40, 155, 100, 40);
		board.m_titleName = new Rect(150, 155, 260, 40);
		board.m_titleScore = new Rect(420, 155, 110, 40);
		board.m_titleWheel = new Rect(540, 155, 60, 40);
		board.m_buttonUp = Button("Page_Up", 540, 220, 60, 60);
		board.m_buttonDown = Button("Page_Down", 540, 740, 60, 60);
		board.m_gameCenter = Button("GameCenter", 420, 850, 90, 90);
		board.m_back = Button("Back", 20, 850, 90, 90);
		board.m_colorTexts_01 = Color.white;
		board.m_colorTexts_02 = new Color(1f, 0.9f, 0.2f);

		// Ten rows of 50 + 8 in the window; a row's x is inside the window, its y on the screen.
		MB_Menu_Window_LeaderBoard rows = Child(go, "Menu_Window_LeaderBoard").AddComponent<MB_Menu_Window_LeaderBoard>();
		// The rows are 50 tall with an 8 gap, so ten rows fill the 580-high window: 10 × 58 = 580.
		rows.m_window = rows.m_windowScrolling = new Rect(40, 220, 480, 580);
		rows.m_backgroundItem = Pic("LeaderBoard_Row", 0, 220, 480, 50);
		rows.m_deltaY = 8f;
		rows.m_special = Pic("LeaderBoard_Row_Me", 0, 220, 480, 50);
		rows.m_titleRank = Text(10, 220, 70, 50);
		rows.m_titleName = Text(90, 220, 220, 50);
		rows.m_titleScore = Text(310, 220, 110, 50);
		rows.m_titleWheel = Text(420, 220, 60, 50);
		rows.m_colorTexts_01 = Color.white;
		rows.m_colorTexts_02 = new Color(1f, 0.9f, 0.2f);

		MB_Menu_Achievements achievements = Child(go, "Menu_Achievements").AddComponent<MB_Menu_Achievements>();
		achievements.m_depth = 1;
		achievements.m_background = Tex("Achievements_Background");
		achievements.m_window = Pic("Achievements_Window", 20, 120, 600, 700);
		achievements.m_ornament = Pic("Ornament", 140, 860, 360, 60);
		// The achievements screen takes the board's tab textures and tab rects, so the tabs of the
		// two screens match.
		achievements.m_allTextureOn = board.m_allTextureOn;
		achievements.m_allTextureOff = board.m_allTextureOff;
		achievements.m_achTextureOn = board.m_achTextureOn;
		achievements.m_achTextureOff = board.m_achTextureOff;
		achievements.m_buttonAll = board.m_buttonAll;
		achievements.m_buttonAchievements = board.m_buttonAchievements;
		achievements.m_gameCenter = Button("GameCenter", 420, 850, 90, 90);
		achievements.m_back = Button("Back", 20, 850, 90, 90);

		// Five entries of 120 + 12 a page.
		MB_Menu_Window_Achievements list = Child(go, "Menu_Window_Achievements").AddComponent<MB_Menu_Window_Achievements>();
		// Five entries of 132 fill the 660-high window: 5 × 132 = 660.
		list.m_window = list.m_windowScrolling = new Rect(40, 140, 480, 660);
		list.m_backgroundItem = Pic("Achievement_Row", 0, 140, 480, 120);
		list.m_deltaY = 12f;
		list.m_itemsPerPage = 5;
		list.m_AchievementLocked = Tex("Achievement_Locked");
		list.m_icon = Pic(null, 0, 140, 100, 100);
		list.m_line = Pic("Line", 0, 254, 480, 4);
		list.m_title = Text(110, 140, 290, 40);
		list.m_description = Text(110, 180, 370, 70);
		list.m_score = Text(400, 140, 80, 40);
		list.m_buttonUp = Button("Page_Up", 540, 140, 60, 60);
		list.m_buttonDown = Button("Page_Down", 540, 740, 60, 60);
	}

	static void Store(MB_Menu_Store store)
	{
		store.m_background = Tex("Store_Background");
		store.m_title = Pic("Store_Title", 20, 20, 600, 80);
		store.m_coins = new Rect(440, 35, 160, 50);
		store.m_charactersTextureOn = Tex("Tab_Characters_On");
		store.m_charactersTextureOff = Tex("Tab_Characters_Off");
		store.m_bonusTextureOn = Tex("Tab_Bonuses_On");
		store.m_bonusTextureOff = Tex("Tab_Bonuses_Off");
		store.m_buttonPlayers = new Rect(40, 110, 270, 70);
		store.m_buttonBonus = new Rect(330, 110, 270, 70);
		// The four bonuses the player carries, their counts to the left of each icon.
		store.m_bonuses = new Rect[] { new Rect(130, 195, 50, 50), new Rect(260, 195, 50, 50), new Rect(390, 195, 50, 50), new Rect(520, 195, 50, 50) };
		// Five store bonus indexes, 0 to 4, against the four carried-bonus rects above.
		store.m_storeBonusesIndex = new int[] { 0, 1, 2, 3, 4 };
		store.m_backgroundStore = Tex("Store_Item");
		store.m_backgroundStoreLock = Tex("Store_Item_Locked");
		store.m_backStore = Pic(null, 60, 260, 520, 440);
		store.m_itemName = new Rect(80, 270, 480, 50);
		store.m_itemImage = new Rect(220, 330, 200, 200);
		store.m_itemDescription = new Rect(80, 540, 480, 150);
		// The arrows sit at the screen edges, from 0 to 55 and from 585 to 640, level with the
		// item's middle.
		store.m_buttonLeft = Button("Arrow_Left", 0, 430, 55, 90);
		store.m_buttonRight = Button("Arrow_Right", 585, 430, 55, 90);
		store.m_backPrice = Pic("Price_Back", 360, 710, 220, 60);
		store.m_coin = Pic("Coin", 370, 710, 60, 60);
		store.m_price = new Rect(430, 710, 140, 60);
		// The buy button has no texture of its own; the buy and equip textures below are set
		// separately.
		store.m_buttonBuy = Button(null, 200, 780, 240, 70);
		store.m_buttonBuyInactive = Tex("Buy");
		store.m_buttonBuyActive = Tex("Buy_Pressed");
		store.m_buttonEquipInactive = Tex("Equip");
		store.m_buttonEquipActive = Tex("Equip_Pressed");
		store.m_back = Button("Back", 20, 850, 90, 90);

		// The not-enough-coins popup.
		store.m_popupTransparent = Tex("Popup_Shade");
		// The popup picture and m_popupBackgroundBonus share one rect.
		store.m_popupBackground = Pic("Store_Popup", 60, 300, 520, 360);
		store.m_popupBackgroundBonus = new Rect(60, 300, 520, 360);
		store.m_popupText = new Rect(90, 320, 460, 220);
		store.m_popupOk = Button("Popup_OK", 220, 560, 200, 80);
		store.m_colorBlink = new Color(1f, 0.5f, 0f);
		store.m_colorSpeed = 180f;
	}

	static void Settings(MB_Menu_Settings settings)
	{
		settings.m_background = Tex("Settings_Background");
		settings.m_cogs = Pic("Cogs", -130, 700, 260, 260);
		settings.m_angleSpeed = 30f;
		settings.m_buttonsoundOn = Tex("Music_On");
		settings.m_buttonsoundOff = Tex("Music_Off");
		settings.m_buttonsoundFxOn = Tex("Effects_On");
		settings.m_buttonsoundFxOff = Tex("Effects_Off");
		settings.m_sound = Button(null, 140, 130, 160, 120);
		settings.m_soundFx = Button(null, 340, 130, 160, 120);
		settings.m_reset = Button("Reset_Button", 120, 290, 400, 70);
		settings.m_more = Button("More_Button", 120, 370, 400, 70);
		settings.m_credits = Button("Credits_Button", 120, 450, 400, 70);
		settings.m_language = Button("Language_Button", 120, 530, 300, 70);
		// The flag of the current language; ResetLanguage reloads a picture of this name from its folder.
		settings.m_flag = Pic(null, 440, 530, 80, 70);
		// The flag's texture is loaded directly and overwrites whatever Pic set from a null name.
		// `as Texture2D` leaves it null if that resource is missing.
		settings.m_flag.m_texture = Resources.Load("Bitmaps/Menus/Settings/Languages/_En/Flag") as Texture2D;
		settings.m_buttonRestore = Button("Restore_Button", 120, 610, 400, 70);
		settings.m_faceBookConnect = Button("FaceBook_Button", 120, 690, 400, 70);
		// The connect and log-out buttons share one texture and one rect.
		settings.m_faceBookLogout = Button("FaceBook_Button", 120, 690, 400, 70);
		settings.m_playerID = Text(120, 770, 460, 30);
		settings.m_version = new Rect(120, 800, 460, 30);
		settings.m_back = Button("Back", 20, 850, 90, 90);

		// Reset, sync and log-out popups.
		settings.m_popupTransparent = Tex("Popup_Shade");
		settings.m_popupBackground = Pic("Settings_Popup", 60, 280, 520, 400);
		settings.m_popupText = new Rect(90, 300, 460, 240);
		settings.m_popupYes = Button("Popup_Yes", 100, 560, 200, 80);
		settings.m_popupNo = Button("Popup_No", 340, 560, 200, 80);
		settings.m_popupNoSync = Button("Popup_OK", 220, 560, 200, 80);
		settings.m_popupCancel = Button("Popup_Close", 510, 290, 60, 60);
	}

	static void Credits(MB_Menu_Credits credits)
	{
		credits.m_background = Tex("Credits_Background");
		credits.m_cogs = Pic("Cogs", -130, 700, 260, 260);
		credits.m_angleSpeed = 30f;
		// Scaled by 0.6, 0.73 and 0.45 about the corner: on screen (20, 20, 600, 60), (20, 80, 600, 70), (20, 150, 600, 30).
		credits.m_title = new Rect(32, 32, 1000, 100);
		credits.m_titlePym = new Rect(26, 108, 822, 96);
		credits.m_titleSub = new Rect(42, 331, 1333, 67);
		credits.m_titleTexture = Pic("Title", 20, 20, 600, 160);

		// A film strip of three frames under a moving logo; m_films[0] is the strip drawn over each frame.
		credits.m_filmClip = new Rect(20, 190, 600, 120);
		// The frame is 200 wide and the clip is 600, so three frames fit side by side.
		credits.m_film = new Rect(20, 190, 200, 120);
		credits.m_films = new Texture2D[] { Tex("Film_Strip"), Tex("Film_1"), Tex("Film_2"), Tex("Film_3") };
		credits.m_filmsData = new MB_Menu_Credits.MB_Film[3];
		for(int i = 0; i < 3; ++i)
		{
			credits.m_filmsData[i] = new MB_Menu_Credits.MB_Film();
			// The frames get m_timerMax 0.5, 1.0 and 1.5 from 0.5 + 0.5i.
			credits.m_filmsData[i].m_timerMax = 0.5f + i * 0.5f;
		}
		credits.m_logo = Pic("Studio_Logo", 20, 210, 120, 80);
		credits.m_logoSpeed = 60f;
		// The character textures come in pairs, each followed by its blinking version.
		credits.m_chars = new Texture2D[] { Tex("Credits_Character_1"), Tex("Credits_Character_1_Blink"), Tex("Credits_Character_2"), Tex("Credits_Character_2_Blink") };
		// The two characters sit at the screen's edges, x 10 and 570, above the names window.
		credits.m_char01 = new Rect(10, 320, 60, 60);
		credits.m_char02 = new Rect(570, 320, 60, 60);

		// Ten names (Languages.xml's credits lines) scrolling up through the window.
		credits.m_window = Pic("Credits_Window", 60, 380, 520, 420);
		credits.m_windowClip = new Rect(80, 400, 480, 380);
		// Each name line is 40 tall, and the step between lines is also 40.
		credits.m_namesStart = new Rect(80, 400, 480, 40);
		credits.m_namesNb = 10;
		credits.m_namesDeltaY = 40f;
		credits.m_textSpeed = 30f;
		credits.m_color01 = Color.white;
		credits.m_color02 = Color.black;
		credits.m_web = Button("Web_Button", 400, 860, 220, 70);
		credits.m_version = new Rect(300, 810, 320, 30);
		credits.m_back = Button("Back", 20, 850, 90, 90);
	}
}
