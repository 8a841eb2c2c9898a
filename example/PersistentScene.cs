// The persistent object, which every scene holds as the game's prefab (each scene's builder makes it first):
// MB_PersistentData with the services beside it and the children the scripts look up by name. The first
// copy wins: MB_PersistentData.Awake keeps it across loads and destroys every later copy.
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class PersistentScene
{
	const string Services = "http://services.example/";

	public static void Build()
	{
		GameObject go = new GameObject("PersistentData");
		MB_PersistentData data = go.AddComponent<MB_PersistentData>();
		data.m_menuState = MB_Menu.MB_MenuState.MB_MenuStateIntro;
		data.m_applicationLite = System.Environment.GetEnvironmentVariable("LITE") == "1";
		// Wheel sizes 0..2: degrees per second and seconds a steam wheel holds the character.
		data.m_wheelSpeedBySize = new int[] { 120, 90, 60 };
		data.m_wheelLifeBySize = new int[] { 2, 3, 4 };

		Color[] colors = { new Color(1f, 0.9f, 0.7f), new Color(0.7f, 0.9f, 1f), new Color(0.8f, 1f, 0.7f), new Color(1f, 0.7f, 0.7f), new Color(0.8f, 0.7f, 1f), new Color(1f, 0.85f, 0.3f) };
		data.m_worlds = new MB_PersistentData.MB_PlayerDataWorld[6];
		for(int w = 0; w < 6; ++w)
		{
			MB_PersistentData.MB_PlayerDataWorld world = new MB_PersistentData.MB_PlayerDataWorld();
			world.name = "World " + (w + 1);
			world.m_color = colors[w];
			world.m_percentCups = new int[] { 100, 100, 80 };	// [2]: share of the stars for the coins cup
			world.m_levels = new MB_PersistentData.MB_PlayerDataLevel[4];
			for(int l = 0; l < 4; ++l)
			{
				world.m_levels[l] = new MB_PersistentData.MB_PlayerDataLevel();
				world.m_levels[l].m_starsNb = 3;
				world.m_levels[l].m_timeMax = 60f;
				world.m_levels[l].m_timeObtavoMax = 30f;
				world.m_levels[l].m_levelInverted = w == 5;		// the treasure world
			}
			data.m_worlds[w] = world;
		}

		// The order Languages.xml follows: two characters, the bonuses in MB_BonusType order, three coin packs.
		// A real-money item's price is the store kit's product index (MakePaiement(item.m_price)).
		data.m_shop = new MB_PersistentData.MB_Shop();
		data.m_shop.m_items = new MB_PersistentData.MB_ShopItem[] {
			Item("Character_01", MB_PersistentData.MB_ShopItemType.MB_TypePlayers, false, 0, true),
			Item("Character_02", MB_PersistentData.MB_ShopItemType.MB_TypePlayers, false, 500, false),
			Item("Bonus_Jump", MB_PersistentData.MB_ShopItemType.MB_TypeBonus, true, 20, true),
			Item("Bonus_Shield", MB_PersistentData.MB_ShopItemType.MB_TypeBonus, true, 30, true),
			Item("Bonus_Time", MB_PersistentData.MB_ShopItemType.MB_TypeBonus, true, 30, true),
			Item("Bonus_Mask", MB_PersistentData.MB_ShopItemType.MB_TypeBonus, true, 20, true),
			Item("Bonus_Pub", MB_PersistentData.MB_ShopItemType.MB_TypeBonus, false, 1000, true),
			Item("Coins_1000", MB_PersistentData.MB_ShopItemType.MB_TypeCoins, true, 5, true),
			Item("Coins_5000", MB_PersistentData.MB_ShopItemType.MB_TypeCoins, true, 6, true),
			Item("Coins_10000", MB_PersistentData.MB_ShopItemType.MB_TypeCoins, true, 7, true) };
		for(int i = 7; i < 10; ++i)
			data.m_shop.m_items[i].m_realMoney = true;

		data.m_achievements = new MB_PersistentData.MB_Achievement[43];
		for(int i = 0; i < 43; ++i)
		{
			data.m_achievements[i] = new MB_PersistentData.MB_Achievement();
			data.m_achievements[i].m_points = i < 2 || i > 38 ? 50f : 10f;
			data.m_achievements[i].m_image = Tex("Achievement_" + i.ToString("d2"));
			data.m_achievements[i].m_special = i == 1 || i == 41 || i == 42;	// hidden until unlocked
		}
		data.m_achievementsSort = Enumerable.Range(0, 43).ToArray();

		go.AddComponent<MB_PlayerID>().m_urlGetPlayerId = Services + "playerid.php";
		MB_LeaderBoard board = go.AddComponent<MB_LeaderBoard>();
		board.m_urlSendPlayer = Services + "sendplayer.php";
		board.m_urlGetLeaderBoard = Services + "leaderboard.php";
		board.m_urlGetBestScores = Services + "bestscores.php";

		// The pre-level screen: title, score labels, own and best score, best player's name.
		MB_Game_Intro intro = go.AddComponent<MB_Game_Intro>();
		intro.m_depth = -1;
		intro.m_start = Button("Start", 220, 720, 200, 100);
		intro.m_fonts01_Small = intro.m_fonts01_Medium = LoadFont(1);
		intro.m_fonts02_Small = intro.m_fonts02_Medium = LoadFont(2);
		intro.m_style01.font = LoadFont(1);
		intro.m_style01.normal.textColor = Color.white;
		intro.m_style02.font = LoadFont(2);
		intro.m_texts = new Rect[] { new Rect(20, 200, 600, 80), new Rect(20, 300, 600, 50), new Rect(20, 380, 300, 50), new Rect(320, 380, 300, 50), new Rect(20, 440, 300, 60), new Rect(320, 440, 300, 60), new Rect(320, 500, 300, 50) };

		go.AddComponent<MB_Fade>().m_fadeBackground = Tex("Fade");
		Swelen swelen = go.AddComponent<Swelen>();
		swelen.slotIdentifier = "game-slot";
		swelen.displayBanner = false;	// the finish line and the results page show its banner
		MB_SocialNetwork social = go.AddComponent<MB_SocialNetwork>();
		social.m_faceBookAppID = "123456789012345";
		social.m_appIconPath = Services + "icons/";
		MB_StoreKit store = go.AddComponent<MB_StoreKit>();
		// Product indexes as MB_PersistentData.ItemPurchased reads them (1 has no effect there).
		store.m_iandroidItemsID = new string[] { "worlds_02_03", "unused_1", "worlds_04_05", "bonus_pack", "all_worlds", "coins_1000", "coins_5000", "coins_10000" };
		store.m_giftizPrice = new float[] { 0.99f, 0.99f, 0.99f, 1.99f, 2.99f, 0.99f, 2.99f, 4.99f };
		store.m_androidPublicKey = "public-key";
		go.AddComponent<MB_TapJoy>();
		go.AddComponent<MB_Kiip>();
		go.AddComponent<MB_GameCenter>();
		MB_EtCaetera etc = go.AddComponent<MB_EtCaetera>();
		etc.m_androidAppName = "game";
		etc.m_newsXml = Services + "news.php?app=game";
		etc.m_urlMoviePlayer = Services + "movie.php";
		go.AddComponent<AudioSource>();

		Child(go, "WebConnector").AddComponent<WebConnector>();
		PlayerPrefsSynchroniser synchro = Child(go, "PlayerPrefsSynchroniser").AddComponent<PlayerPrefsSynchroniser>();
		synchro.applicationNameSpace = "game";
		synchro.playerIdentifierFieldName = "Player_Id";
		Child(go, "SoundButton").AddComponent<AudioSource>().clip = new AudioClip { name = "Button" };
		foreach(string name in new string[] { "GameCenter", "TapJoy", "StoreKit", "EtCaetera", "FaceBook_SocialNetwork", "Twitter_SocialNetwork" })
			Child(go, name);
	}

	static MB_PersistentData.MB_ShopItem Item(string name, MB_PersistentData.MB_ShopItemType type, bool again, int price, bool buyable)
	{
		MB_PersistentData.MB_ShopItem item = new MB_PersistentData.MB_ShopItem();
		item.m_type = type;
		item.m_state = again ? MB_PersistentData.MB_ShopItemState.MB_StateBuyForever : MB_PersistentData.MB_ShopItemState.MB_StateBuyOnce;
		item.m_price = price;
		item.m_buyable = buyable;
		item.m_image = Tex(name, 128, 128);
		item.m_icon = Tex(name + "_Icon", 48, 48);
		return item;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// Blank art: a texture of that size, named so that `press NAME` finds what is drawn with it.
	public static Texture2D Tex(string name, int width = 64, int height = 64)
	{
		return new Texture2D(width, height) { name = name };
	}

	public static Font LoadFont(int index)
	{
		return Resources.Load("Fonts/Font" + index.ToString("d2")) as Font;
	}

	// The scripts' button, texture and text holders have no parameterless constructor; the inspector fills them.
	public static MB_Menu_Button Button(string texture, float x, float y, float width, float height)
	{
		MB_Menu_Button button = (MB_Menu_Button)RuntimeHelpers.GetUninitializedObject(typeof(MB_Menu_Button));
		button.m_style = new GUIStyle();
		button.m_style.normal.background = texture == null ? null : Tex(texture);
		button.m_position = new Rect(x, y, width, height);
		button.m_typeClick = MB_Menu_Button.MB_Button_TypeClick.MB_Behaviour_StretchXY;
		button.m_timerMax = 1f;
		button.m_timerClickedMax = 0.2f;
		button.m_factorClicked = 8f;
		return button;
	}

	public static MB_Menu.MB_Menu_Texture Pic(string texture, float x, float y, float width, float height)
	{
		MB_Menu.MB_Menu_Texture pic = (MB_Menu.MB_Menu_Texture)RuntimeHelpers.GetUninitializedObject(typeof(MB_Menu.MB_Menu_Texture));
		pic.m_texture = texture == null ? null : Tex(texture);
		pic.m_position = new Rect(x, y, width, height);
		return pic;
	}

	public static MB_Menu.MB_Menu_Text Text(float x, float y, float width, float height)
	{
		MB_Menu.MB_Menu_Text text = (MB_Menu.MB_Menu_Text)RuntimeHelpers.GetUninitializedObject(typeof(MB_Menu.MB_Menu_Text));
		text.m_text = "";
		text.m_position = new Rect(x, y, width, height);
		return text;
	}
}
