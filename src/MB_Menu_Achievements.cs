/*
 * Draws the achievements screen over the shared menu background and turns its buttons into menu
 * state requests. Start finds the MB_Menu on the object named "Menu", whose styles and background
 * OnGUI reuse. MB_Menu.ChangeState sets the toggle state through SetButtonState when it enables
 * this screen. Each toggle, the Game Center button and Back call MB_Menu.SetState, and
 * MB_Menu.Update applies the change once the fade allows it.
 */
using UnityEngine;

public class MB_Menu_Achievements : MonoBehaviour
{
	public enum MB_MenuAchButtonsState
	{
		MB_StateAll,
		MB_StateAchievements,
	}

	private MB_Menu							m_menu;

	private MB_MenuAchButtonsState			m_buttonsState;

	public int								m_depth;
	public Texture2D						m_background;

	public MB_Menu_Button					m_back;
	public MB_Menu.MB_Menu_Texture			m_window;
	public MB_Menu.MB_Menu_Texture			m_ornament;
	public Texture2D						m_allTextureOn, m_allTextureOff;	// Toggle
	public Texture2D						m_achTextureOn, m_achTextureOff;
	public Rect								m_buttonAll;
	public Rect								m_buttonAchievements;

	public MB_Menu_Button					m_gameCenter;

	public void Start()
	{
		m_menu = GameObject.Find("Menu").GetComponent<MB_Menu>();
	}

	public void SetButtonState(MB_MenuAchButtonsState val)
	{
		m_buttonsState = val;
	}

	public void OnGUI()
	{
		GUI.depth = m_depth;
		
		// The background is drawn first so that the ornament and window drawn next sit over it.
		m_menu.DrawBackground();
		
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_ornament.m_position), m_ornament.m_texture);
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_window.m_position), m_window.m_texture);

		// GUI - Buttons
		{
			bool clicked;

			// All
			// The shared style01 background is switched per toggle to show its on or off texture.
			// It is reset to null below so other users of style01 do not inherit it.
			m_menu.m_style01.normal.background = m_menu.m_style01.active.background = m_buttonsState == MB_MenuAchButtonsState.MB_StateAll ? m_allTextureOn : m_allTextureOff;
				clicked = GUI.Toggle(Utility_Misc.UpdateDimension(m_buttonAll), m_buttonsState == MB_MenuAchButtonsState.MB_StateAll, MB_PersistentData.m_instance.GetText(36), m_menu.m_style01);
			// GUI.Toggle returns true for a toggle that is already on and left unchanged, so the
			// state check keeps the active toggle from requesting its own screen again.
			if (clicked && m_buttonsState != MB_MenuAchButtonsState.MB_StateAll)
			{
				// Passing true makes MB_Menu.ChangeState skip the leaderboard reset and the fetch
				// from page 0. Passing false for fade starts no fade.
				m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateLeaderBoard, true, MB_PersistentData.m_instance.m_world, false);
			}


			// Achievements
			m_menu.m_style01.normal.background = m_menu.m_style01.active.background = m_buttonsState == MB_MenuAchButtonsState.MB_StateAchievements ? m_achTextureOn : m_achTextureOff;
				clicked = GUI.Toggle(Utility_Misc.UpdateDimension(m_buttonAchievements), m_buttonsState == MB_MenuAchButtonsState.MB_StateAchievements, MB_PersistentData.m_instance.GetText(40), m_menu.m_style01);
			if (clicked && m_buttonsState != MB_MenuAchButtonsState.MB_StateAchievements)
			{
				m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateAchievements, false, MB_PersistentData.m_instance.m_world);
			}

			// Reset
			m_menu.m_style01.normal.background = m_menu.m_style01.active.background = null;
		}


		// GameCenter
		if (MB_PersistentData.m_instance.GetGameCenter().IsAchievementEnable())
		{
			// GuiButton returns true only when its click animation timer runs out, not on the
			// frame of the press.
			if (m_gameCenter.GuiButton(Utility_Misc.UpdateDimension(m_gameCenter.m_position), string.Empty, m_gameCenter.m_style, false))
			{
				MB_PersistentData.m_instance.GetGameCenter().ShowAchievements();
			}
		}

		// Button Back
		if (m_back.GuiButton(Utility_Misc.UpdateDimension(m_back.m_position), string.Empty, m_back.m_style, false))
		{
			// With fade and way both true, MB_Menu.SetState starts a move fade toward the current
			// world before the main menu is enabled.
			m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateMain, false, MB_PersistentData.m_instance.m_world, true, true);
		}
		
		MB_PersistentData.m_instance.GetGameCenter().OnGUIDisplay(false);
	}
}
