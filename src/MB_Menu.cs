using UnityEngine;
using System.Collections.Generic;		// List

public class MB_Menu : MonoBehaviour
{
	[System.Serializable]
	public class MB_Menu_Texture
	{
		public MB_Menu_Texture(MB_Menu_Texture val)
		{
			m_texture = val.m_texture;
			m_position = val.m_position;
		}

		public Texture2D m_texture;
		public Rect m_position;
	}

	[System.Serializable]
	public class MB_Menu_Text
	{
		public MB_Menu_Text(MB_Menu_Text val)
		{
			m_text = val.m_text;
			m_position = val.m_position;
		}

		public string m_text;
		public Rect m_position;
	}

	public enum MB_MenuState
	{
		MB_MenuStateNone,
		MB_MenuStateIntro,
		MB_MenuStateMain,
		MB_MenuStateLevel,
		MB_MenuStateLeaderBoard,
		MB_MenuStateAchievements,
		MB_MenuStateStore,
		MB_MenuStateSettings,
		MB_MenuStateCredits,
	};

	public enum MB_Menu_Button_Behaviour
	{
		MB_Menu_Button_Behaviour_Stretch,
	};

	public Font				m_fonts01_Small;			// Fonts for menus
	public Font				m_fonts02_Small;			// Fonts for menus
	public Font				m_fonts03_Small;			// Fonts for menus
	public Font				m_fonts04_Small;			// Fonts for menus
	public Font				m_fonts05_Small;			// Fonts for menus
	public Font				m_fonts06_Small;			// Fonts for menus
	public Font				m_fonts07_Small;			// Fonts for menus

	public Font				m_fonts01_Medium;			// Fonts for menus
	public Font				m_fonts02_Medium;			// Fonts for menus
	public Font				m_fonts03_Medium;			// Fonts for menus
	public Font				m_fonts04_Medium;			// Fonts for menus
	public Font				m_fonts05_Medium;			// Fonts for menus
	public Font				m_fonts06_Medium;			// Fonts for menus
	public Font				m_fonts07_Medium;			// Fonts for menus

	public GUIStyle			m_style01;					// Low resolution. Normal state for all buttons
	public GUIStyle			m_style02;					// Low resolution. Left button clicked
	public GUIStyle			m_style03;					// Low resolution. Right button clicked
	public GUIStyle			m_style04;
	public GUIStyle			m_style05;					// Low resolution. Left play button
	public GUIStyle			m_style06;					// Low resolution. Right play button
	public GUIStyle			m_style07;

	public MB_Menu_Texture 	m_background;				// Background in all menus
	public Texture2D 		m_clouds;					// Clouds that will be on the background in the first menu
	public MB_Menu_Texture[] m_lights;					// Each world has a different background light
	public float			m_cloudSpeed;				// Cloudes move a little bit to right

	private MB_MenuState	m_state = MB_MenuState.MB_MenuStateIntro;	// Main state for this script. The state of the menu
	private MB_MenuState	m_stateWanted;				// Gui button will change the state if the player wants to move
	private bool			m_stateWantedBool;			// Gui button can change the state after the fade
	private float			m_stateTime;				// Timer
	private float			m_fadeX;					// X Position
	private float			m_cloudX;					// Clouds position

	public void Start()
	{
		// Create one level menu for each extra world. The first one already exists.
		MB_Menu_Level level = FindObjectOfType(typeof(MB_Menu_Level)) as MB_Menu_Level;
		// Runs worlds.Length-1 times, because the scene already holds the first level menu. With 3
		// worlds it makes Menu_Level_02 and Menu_Level_03 for worlds 1 and 2.
		for (int i = 0; i < MB_PersistentData.m_instance.m_worlds.Length-1; ++i)
		{
			MB_Menu_Level newLevel = Instantiate(level) as MB_Menu_Level;
			newLevel.transform.parent = level.transform.parent;
			// The name is zero padded with "d2" so the ordinal name sort in Menu_Enable keeps
			// world order up to 99 worlds. Without padding "Menu_Level_10" would sort before
			// "Menu_Level_2".
			newLevel.name = "Menu_Level_" + ((i+2).ToString("d2"));
			newLevel.m_depth = 0;
			newLevel.m_world = i+1;
		}

		// Initial state
		ChangeState(MB_PersistentData.m_instance.m_menuState, false);
		
		// From the store, go main but check if store created a change.
		if (MB_PersistentData.m_instance.m_menuState == MB_MenuState.MB_MenuStateMain)
			SetState(MB_MenuState.MB_MenuStateMain, false, MB_PersistentData.m_instance.m_world, true, true, 1);
		
		// The persisted state is consumed here, so the next scene load opens on the main menu
		// unless something sets it again.
		MB_PersistentData.m_instance.m_menuState = MB_MenuState.MB_MenuStateMain;
		
		// FONTS
		if (Utility_Misc.SmallScreen() == Utility_Misc.MB_ScreenSize.MB_Small)
		{
			m_style01.font = m_fonts01_Small;
			m_style02.font = m_fonts02_Small;
			m_style03.font = m_fonts03_Small;
			m_style04.font = m_fonts04_Small;
			m_style05.font = m_fonts05_Small;
			m_style06.font = m_fonts06_Small;
			m_style07.font = m_fonts07_Small;
		}
		else if (Utility_Misc.SmallScreen() == Utility_Misc.MB_ScreenSize.MB_Medium)
		{
			m_style01.font = m_fonts01_Medium;
			m_style02.font = m_fonts02_Medium;
			m_style03.font = m_fonts03_Medium;
			m_style04.font = m_fonts04_Medium;
			m_style05.font = m_fonts05_Medium;
			m_style06.font = m_fonts06_Medium;
			m_style07.font = m_fonts07_Medium;
		}

		AudioSource music = MB_PersistentData.m_instance.GetComponent<AudioSource>();
		// Only restarts the menu music when another clip is loaded or nothing is, so coming back
		// from another screen does not cut the track.
		if (music.clip == null || music.clip.name != "Menu")
		{
			MB_PersistentData.m_instance.PlaySound("Menu", false, false);
		}

		ResetLanguage();

		Resources.UnloadUnusedAssets();

		Input.ResetInputAxes();
        
		MB_PersistentData.m_instance.GetLeaderBoard().GetDBBestScores();

		MB_PersistentData.m_instance.GetEtCaetera().GetDBMovieUrl(MB_PersistentData.m_trailerMovie);

		MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogExit();
	}

	public MB_MenuState GetStateWanted()
	{
		return(m_stateWanted);
	}

	/// <summary>
	/// The state does not change here. Update applies it once the fade reports it is no longer
	/// moving. With fade false the switch happens on the next Update.
	/// </summary>
	public void SetState(MB_MenuState state, bool val, int to = -1, bool fade = true, bool way = false, int factor = 1)
	{
		m_stateWanted = state;
		m_stateWantedBool = val;
		if (fade)
			MB_PersistentData.m_instance.GetFade().SetState(MB_Fade.MB_FadeType.MB_FadeMove, true, Color.black, 0.1f, 0.0f, way, factor, to);									// fade to black
	}

	// Use for activation scripts. Disable all anyway and enable one.
	public void ChangeState(MB_MenuState state, bool val)
	{
		m_state = state;
		m_stateTime = 0.0f;

		// Every menu is disabled first so only the components of the new state stay enabled.
		Menu_ResetAll();
		switch(m_state)
		{
			case MB_MenuState.MB_MenuStateIntro :		Menu_Enable<MB_Menu_Intro>(0, true);
														if (MB_PersistentData.m_instance.GetFade() != null)
															MB_PersistentData.m_instance.GetFade().SetState(MB_Fade.MB_FadeType.MB_FadeColor, true, Color.white, 0.5f, 0.5f, false, 1, -1);				// fade from white
														break;
			case MB_MenuState.MB_MenuStateMain :		Menu_Enable<MB_Menu_Main>(0, true);
														MB_PersistentData.m_instance.GetEtCaetera().NewsGet();
														break;
			case MB_MenuState.MB_MenuStateLevel :		for (int i = 0; i < MB_PersistentData.m_instance.m_worlds.Length; ++i)
															Menu_Enable<MB_Menu_Level>(i, true).GetComponent<MB_Menu_Level>().CreateList();
														break;
			case MB_MenuState.MB_MenuStateLeaderBoard :	MB_Menu_LeaderBoard leader = Menu_Enable<MB_Menu_LeaderBoard>(0, true).GetComponent<MB_Menu_LeaderBoard>();
														Menu_Enable<MB_Menu_Window_LeaderBoard>(0, true);
														leader.SetButtonState(MB_Menu_Achievements.MB_MenuAchButtonsState.MB_StateAll);
														// val true means the leaderboard is shown again from
														// the achievements toggle, so the loaded players and
														// the current page are kept.
														if (val == false)
														{
															MB_PersistentData.m_instance.GetLeaderBoard().Reset();
															MB_PersistentData.m_instance.GetLeaderBoard().GetLeaderBoardPlayers(0, true);
															leader.SetPage(0);
														}
														break;
			case MB_MenuState.MB_MenuStateAchievements :Menu_Enable<MB_Menu_Achievements>(0, true).GetComponent<MB_Menu_Achievements>().SetButtonState(MB_Menu_Achievements.MB_MenuAchButtonsState.MB_StateAchievements);
														Menu_Enable<MB_Menu_Window_Achievements>(0, true);
														break;
			case MB_MenuState.MB_MenuStateStore :		Menu_Enable<MB_Menu_Store>(0, true);
														break;
			case MB_MenuState.MB_MenuStateSettings :	Menu_Enable<MB_Menu_Settings>(0, true);
														break;
			case MB_MenuState.MB_MenuStateCredits :		Menu_Enable<MB_Menu_Credits>(0, true);
														break;
		}

		// Clears input so the press that caused the switch is not read again by the new screen.
		Input.ResetInputAxes();
	}

	public T[] Find<T>() where T : Component
	{
		return(Utility_Misc.FindObjectsOfType<T>());
	}

	public GameObject Menu_Enable<T>(int index, bool val) where T : Component
	{
		List<T> all = new List<T>(Find<T>());
		// Menu objects are picked by index after sorting by name, so the level clones must keep
		// the "Menu_Level_NN" naming for world i to map to index i.
		all.Sort(delegate(T a, T b) { return string.Compare(a.name, b.name); });
		// Throws if fewer components of T exist than index+1, as when the world count is larger
		// than the level menus in the scene.
		System.Object t = all[index];
		if (t is MB_Menu_Intro)
			(t as MB_Menu_Intro).enabled = val;
		else if (t is MB_Menu_Main)
			(t as MB_Menu_Main).enabled = val;
		else if (t is MB_Menu_Level)
			(t as MB_Menu_Level).enabled = val;
		else if (t is MB_Menu_LeaderBoard)
			(t as MB_Menu_LeaderBoard).enabled = val;
		else if (t is MB_Menu_Achievements)
			(t as MB_Menu_Achievements).enabled = val;
		else if (t is MB_Menu_Store)
			(t as MB_Menu_Store).enabled = val;
		else if (t is MB_Menu_Settings)
			(t as MB_Menu_Settings).enabled = val;
		else if (t is MB_Menu_Credits)
			(t as MB_Menu_Credits).enabled = val;
		else if (t is MB_Menu_Window_LeaderBoard)
			(t as MB_Menu_Window_LeaderBoard).enabled = val;
		else if (t is MB_Menu_Window_Achievements)
			(t as MB_Menu_Window_Achievements).enabled = val;
		return(all[index].gameObject);
	}

	public void Menu_ResetAll()
	{
		Menu_Enable<MB_Menu_Intro>(0, false);
		Menu_Enable<MB_Menu_Main>(0, false);
		for (int i = 0; i < MB_PersistentData.m_instance.m_worlds.Length; ++i)
			Menu_Enable<MB_Menu_Level>(i, false);
		Menu_Enable<MB_Menu_LeaderBoard>(0, false);
		Menu_Enable<MB_Menu_Achievements>(0, false);
		Menu_Enable<MB_Menu_Store>(0, false);
		Menu_Enable<MB_Menu_Settings>(0, false);
		Menu_Enable<MB_Menu_Credits>(0, false);
		Menu_Enable<MB_Menu_Window_LeaderBoard>(0, false);						// Leaderboard window
		Menu_Enable<MB_Menu_Window_Achievements>(0, false);						// Achievements window
	}

	// Current font with the current language
	public void ResetLanguage()
	{
		string path = string.Empty;
		string extension = string.Empty;

		// copy original language, cause now use _En set Large fonts, that is the same
		string original = MB_PersistentData.m_instance.m_languages[MB_PersistentData.m_instance.m_player.m_language].m_language;
		string language = original;
		// "_Us" shares the "_En" fonts. The original code is still passed to Settings so it can
		// tell the two apart.
		if (language == "_Us")
			language = "_En";
		
		if (language == "_Ru")
			path = "Languages/_Ru/";
		if (language == "_Ja")
			path = "Languages/_Ja/";

		// Fonts are reloaded by the name of the font each style holds now, so a matching asset
		// must exist under Fonts/ or Fonts/Languages/<lang>/, or the style font becomes null.
		m_style01.font = Resources.Load("Fonts/" + path + m_style01.font.name + extension) as Font;
		m_style02.font = Resources.Load("Fonts/" + path + m_style02.font.name + extension) as Font;
		m_style03.font = Resources.Load("Fonts/" + path + m_style03.font.name + extension) as Font;
		m_style04.font = Resources.Load("Fonts/" + path + m_style04.font.name + extension) as Font;
		m_style05.font = Resources.Load("Fonts/" + path + m_style05.font.name + extension) as Font;
		// Styles 06 and 07 keep their current font for Russian and Japanese.
		if (language != "_Ru" && language != "_Ja")
		{
			m_style06.font = Resources.Load("Fonts/" + path + m_style06.font.name + extension) as Font;
			m_style07.font = Resources.Load("Fonts/" + path + m_style07.font.name + extension) as Font;
		}

		// UpdateText to check size on sliders
		Find<MB_Menu_Settings>()[0].ResetLanguage(language, original);

		Resources.UnloadUnusedAssets();
	}

	// Handle state changing at each frame
	public void Update()
	{
		m_stateTime += Time.deltaTime;

		if (MB_PersistentData.m_instance.ChangeLanguage)
		{
			MB_PersistentData.m_instance.ChangeLanguage = false;
			ResetLanguage();
		}

		switch(m_state)
		{
		case MB_MenuState.MB_MenuStateIntro :			
			break;
		case MB_MenuState.MB_MenuStateMain :			
			break;
		case MB_MenuState.MB_MenuStateLevel :			
			break;
		case MB_MenuState.MB_MenuStateLeaderBoard :				
			break;
		case MB_MenuState.MB_MenuStateAchievements :			
			break;
		case MB_MenuState.MB_MenuStateStore :			
			break;
		case MB_MenuState.MB_MenuStateSettings :		
			break;
		case MB_MenuState.MB_MenuStateCredits :		
			break;
		}

		// Wait fade to complete and then, update state
		if (m_stateWanted != MB_MenuState.MB_MenuStateNone && (MB_PersistentData.m_instance.GetFade().GetWay() == false))
		{
			ChangeState(m_stateWanted, m_stateWantedBool);
			m_stateWanted = MB_MenuState.MB_MenuStateNone;
			m_stateWantedBool = false;
		}

		// Clouds move while moving states
		m_cloudX += (m_cloudSpeed * Time.deltaTime);
		// Keeps the cloud offset in the open range (-width, width), so the wrap-around copy drawn
		// in DrawBackground always covers the gap.
		while (m_cloudX <= -1.0f*m_background.m_position.width)
			m_cloudX += m_background.m_position.width;
		while (m_cloudX >= 1.0f*m_background.m_position.width)
			m_cloudX -= m_background.m_position.width;

		// Update coins if item purchased
		if (MB_PersistentData.m_instance.m_itemPurchased)
		{
			List<MB_Menu_Level> levels = new List<MB_Menu_Level>(Find<MB_Menu_Level>());
			for (int world = 0; world < levels.Count; ++world)
				levels[world].CreateList();
			MB_PersistentData.m_instance.m_itemPurchased = false;
		}
	}

	// Background is different on each world. Draw current background with current black - white fade, and second background fading to black - white fade
	public void DrawBackground()
	{
		GUI.color = MB_PersistentData.m_instance.GetFade().GetColor();			// Same Alpha

		// Draw background according with the faded colors
		m_fadeX = MB_PersistentData.m_instance.GetFade().GetX();
		Rect position = m_background.m_position;

		position.x = position.x + m_fadeX;
		GUI.DrawTexture(Utility_Misc.UpdateDimension(position), m_background.m_texture);

		// Draw the second background on the left or on the right
		if (m_fadeX < 0.0f)
			position.x += m_background.m_position.width;
		else
			position.x -= m_background.m_position.width;
		GUI.DrawTexture(Utility_Misc.UpdateDimension(position), m_background.m_texture);

		// Draw Ligths on the other way around.
		int world;
		// When from and to are the same world there is no crossfade, and the light is drawn at
		// full alpha.
		bool same = (MB_PersistentData.m_instance.GetFade().GetFrom() == MB_PersistentData.m_instance.GetFade().GetTo());
		
		world = MB_PersistentData.m_instance.GetFade().GetFrom();				// Last light

		// Draw alpha light first if world is different
		if (world >= 0 && !same)
		{
			// The old light fades out as the fade percent rises, and the new light below fades in
			// with it. From and to must be valid indices into m_lights when they are not negative.
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b,  MB_PersistentData.m_instance.GetFade().GetState() ? 1.0f - MB_PersistentData.m_instance.GetFade().GetPercent() : 1.0f);
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_lights[world].m_position), m_lights[world].m_texture);
			GUI.color = MB_PersistentData.m_instance.GetFade().GetColor();		// Reset Alpha
		}
		
		world = MB_PersistentData.m_instance.GetFade().GetTo();					// New light
		if (world >= 0)
		{
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, same ? 1.0f : MB_PersistentData.m_instance.GetFade().GetPercent());
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_lights[world].m_position), m_lights[world].m_texture);
			GUI.color = MB_PersistentData.m_instance.GetFade().GetColor();		// Reset Alpha
		}

		// Clouds
		position = m_background.m_position;

		position.x = m_cloudX;
		GUI.DrawTexture(Utility_Misc.UpdateDimension(position), m_clouds);

		// Will be partial and second cloud appears
		if (position.x < 0.0f)
			position.x += m_background.m_position.width;
		else
			position.x -= m_background.m_position.width;
		GUI.DrawTexture(Utility_Misc.UpdateDimension(position), m_clouds);
		
		GUI.color = Color.white;												// Reset original Alpha
	}
}
