/*
 * Draws the leaderboard screen: the player's rank, name, score and cups from MB_PersistentData,
 * column headings, page up and down buttons, two toggles that switch between this screen and the
 * achievements screen, a button that calls ShowLeaderBoard when GetGameCenter reports its
 * leaderboard enabled, and a back button to the main menu. The toggle state and page are set from
 * outside through SetButtonState and SetPage. OnGUI clamps the page against the leaderboard's page
 * count before using it. Start must find a GameObject named Menu carrying MB_Menu, whose shared
 * m_style01 the toggles borrow. Each OnGUI ends by calling OnGUIDisplay on GetGameCenter.
 */
using UnityEngine;

public class MB_Menu_LeaderBoard : MonoBehaviour
{
	//////////////////////////////////////////////////
	// ATTRIBUTES
	
	public int						m_depth;
	public Texture2D				m_background;
	
	public MB_Menu_Button			m_back;
	public MB_Menu.MB_Menu_Texture	m_window;
	
	/// <summary>
	/// On and off backgrounds for the two toggles, chosen by m_buttonsState.
	/// </summary>
	public Texture2D				m_allTextureOn;
	public Texture2D				m_allTextureOff;
	public Texture2D				m_achTextureOn;
	public Texture2D				m_achTextureOff;
	public Rect						m_buttonAll;
	public Rect						m_buttonAchievements;
	
	public MB_Menu.MB_Menu_Texture	m_frameUp;
	public Rect						m_titleRankText;
	public Rect						m_titleNameText;
	public Rect						m_titleScoreText;
	
	public Rect						m_titleRank;
	public Rect						m_titleName;
	public Rect						m_titleScore;
	public Rect						m_titleWheel;
	
	public MB_Menu_Button			m_buttonUp;
	public MB_Menu_Button			m_buttonDown;
	
	public MB_Menu_Button			m_gameCenter;
	
	public Color					m_colorTexts_01;
	public Color					m_colorTexts_02;
	
	private MB_Menu					m_menu;
	
	/// <summary>
	/// Marks which toggle is lit, using the achievements screen's enum so both screens share the
	/// same values.
	/// </summary>
	private MB_Menu_Achievements.MB_MenuAchButtonsState			m_buttonsState;
	/// <summary>
	/// Zero-based page index passed to GetLeaderBoardPlayers.
	/// </summary>
	private int						m_page;
	
	//////////////////////////////////////////////////
	// MONOBEHAVIOUR
	
	public void				Start()
	{
		m_menu = GameObject.Find("Menu").GetComponent<MB_Menu>();
	}
	
	//////////////////////////////////////////////////
	// METHODS
	
	public void				SetButtonState(MB_Menu_Achievements.MB_MenuAchButtonsState val)		{	m_buttonsState = val;	}
	/// <summary>
	/// Stores the page without checking it; the next OnGUI clamps it.
	/// </summary>
	public void				SetPage(int index)			{	m_page = index;	}
	
	public void				OnGUI()
	{
		int					total;
		bool				toggle;
		
		GUI.depth = m_depth;
		
		// background
		m_menu.DrawBackground();
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_window.m_position), m_window.m_texture);
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_frameUp.m_position), m_frameUp.m_texture);
		
		// leaderboard (name, rank and score)
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_titleRank), (MB_PersistentData.m_instance.m_player.m_rank < 0 ? string.Empty : string.Empty + (MB_PersistentData.m_instance.m_player.m_rank + 1)), m_menu.m_style02, false, 2, 2, m_colorTexts_01, Color.black, TextAnchor.MiddleLeft, Vector3.one);
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_titleName), MB_PersistentData.m_instance.m_player.m_name, m_menu.m_style02, false, 2, 2, m_colorTexts_01, Color.black, TextAnchor.MiddleCenter, Vector3.one);
		// Unless GetWorldBought is true, only world 0's score and cups are shown; otherwise the
		// totals across all worlds are shown.
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_titleScore), "" + (!MB_PersistentData.m_instance.GetWorldBought() ? MB_PersistentData.m_instance.WorldGetGlobalScore(0) : MB_PersistentData.m_instance.WorldGetGlobalScoreAll()), m_menu.m_style02, false, 2, 2, m_colorTexts_01, Color.black, TextAnchor.MiddleCenter, Vector3.one);
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_titleWheel), "" + (!MB_PersistentData.m_instance.GetWorldBought() ? MB_PersistentData.m_instance.WorldGetglobalCups(0) : MB_PersistentData.m_instance.WorldGetglobalCupsAll()), m_menu.m_style02, false, 2, 2, m_colorTexts_01, Color.black, TextAnchor.MiddleCenter, Vector3.one);
		
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_titleRankText), MB_PersistentData.m_instance.GetText(37), m_menu.m_style01, false, 2, 2, m_colorTexts_02, Color.black, TextAnchor.MiddleCenter, Vector3.one);
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_titleNameText), MB_PersistentData.m_instance.GetText(38), m_menu.m_style01, false, 2, 2, m_colorTexts_02, Color.black, TextAnchor.MiddleCenter, Vector3.one);
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_titleScoreText), MB_PersistentData.m_instance.GetText(39), m_menu.m_style01, false, 2, 2, m_colorTexts_02, Color.black, TextAnchor.MiddleCenter, Vector3.one);

		// The page is clamped into [0, total - 1], so m_page 5 with total 3 becomes 2. With total
		// 0, both checks run and m_page ends at -1, where neither paging button can move it.
		total = MB_PersistentData.m_instance.GetLeaderBoard().GetTotalPages();
		if (m_page < 0)
			m_page = 0;
		if (m_page >= total)
			m_page = total - 1;
		// A page change happens only when the neighbouring page exists, and it then asks the
		// leaderboard for that page's players.
		if (m_buttonUp.GuiButton(Utility_Misc.UpdateDimension(m_buttonUp.m_position), string.Empty, m_buttonUp.m_style) && m_page > 0)
		{
			m_page--;
			MB_PersistentData.m_instance.GetLeaderBoard().GetLeaderBoardPlayers(m_page, true);
		}
		if (m_buttonDown.GuiButton(Utility_Misc.UpdateDimension(m_buttonDown.m_position), string.Empty, m_buttonDown.m_style) && m_page < total - 1)
		{
			m_page++;
			MB_PersistentData.m_instance.GetLeaderBoard().GetLeaderBoardPlayers(m_page, true);
		}
		
		// Both toggles share m_menu.m_style01, so its normal and active backgrounds are set to
		// this toggle's on or off texture just before it is drawn.
		m_menu.m_style01.normal.background = m_menu.m_style01.active.background = m_buttonsState == MB_Menu_Achievements.MB_MenuAchButtonsState.MB_StateAll ? m_allTextureOn : m_allTextureOff;
		toggle = GUI.Toggle(Utility_Misc.UpdateDimension(m_buttonAll), (m_buttonsState == MB_Menu_Achievements.MB_MenuAchButtonsState.MB_StateAll), MB_PersistentData.m_instance.GetText(36), m_menu.m_style01);
		// The lit toggle returns true on every frame, so the state check lets only a click on the
		// unlit toggle switch screens.
		if (toggle && m_buttonsState != MB_Menu_Achievements.MB_MenuAchButtonsState.MB_StateAll)
			m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateLeaderBoard, false, MB_PersistentData.m_instance.m_world, true, false, 1);
		
		m_menu.m_style01.normal.background = m_menu.m_style01.active.background = m_buttonsState == MB_Menu_Achievements.MB_MenuAchButtonsState.MB_StateAchievements ? m_achTextureOn : m_achTextureOff;
		toggle = GUI.Toggle(Utility_Misc.UpdateDimension(m_buttonAchievements), (m_buttonsState == MB_Menu_Achievements.MB_MenuAchButtonsState.MB_StateAchievements), MB_PersistentData.m_instance.GetText(40), m_menu.m_style01);
		if (toggle && m_buttonsState != MB_Menu_Achievements.MB_MenuAchButtonsState.MB_StateAchievements)
			m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateAchievements, false, MB_PersistentData.m_instance.m_world, false, false, 1);
		// Clears the borrowed backgrounds so other users of m_style01, such as the intro's
		// full-screen button, do not draw these textures.
		m_menu.m_style01.normal.background = m_menu.m_style01.active.background = null;
		
		// button gamecenter
		if (MB_PersistentData.m_instance.GetGameCenter().IsLeaderBoardEnable() && m_gameCenter.GuiButton(Utility_Misc.UpdateDimension(m_gameCenter.m_position), string.Empty, m_gameCenter.m_style))
			MB_PersistentData.m_instance.GetGameCenter().ShowLeaderBoard();
		
		// button back
		if (m_back.GuiButton(Utility_Misc.UpdateDimension(m_back.m_position), string.Empty, m_back.m_style))
			m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateMain, false, MB_PersistentData.m_instance.m_world, true, true, 1);
		
		// game center
		MB_PersistentData.m_instance.GetGameCenter().OnGUIDisplay(true);
	}
}
