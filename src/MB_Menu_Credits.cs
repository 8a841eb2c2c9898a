/*
 * Draws and animates the credits screen. Update advances the timers, offsets and angle each frame,
 * and OnGUI reads them to draw two rotating cogs, a scrolling logo, a row of film frames that
 * change at random, two characters that swap frames, and a list of credit lines that scrolls
 * inside a clipped window. Texts come from MB_PersistentData by index. The shared background,
 * styles and state changes go through the MB_Menu that Start finds on the GameObject named Menu,
 * so Start must run before the first OnGUI. The back button switches the menu to the settings
 * state.
 */
using UnityEngine;

public class MB_Menu_Credits : MonoBehaviour
{
	//////////////////////////////////////////////////
	// ATTRIBUTES
	
	public int						m_depth;
	public Texture2D				m_background;
	public Texture2D[]				m_films;
	public Texture2D[]				m_chars;
	public MB_Menu.MB_Menu_Texture	m_cogs;
	
	public Rect						m_title;
	public Rect						m_titlePym;
	public Rect						m_titleSub;
	
	public MB_Menu_Button			m_back;
	public MB_Menu_Button			m_web;
	
	public MB_Menu.MB_Menu_Texture	m_window;
	public MB_Menu.MB_Menu_Texture	m_logo;
	public Rect						m_version;
	
	public Rect						m_namesStart;
	/// <summary>
	/// Number of credit lines and the spacing between them; together they set the height of the
	/// scrolled block, so 10 lines at 30 gives 300.
	/// </summary>
	public int						m_namesNb;
	public float					m_namesDeltaY;
	public Rect[]					m_names;
	
	public Color					m_color01;
	public Color					m_color02;
	
	public Rect						m_film;
	public Rect						m_filmClip;
	
	/// <summary>
	/// Holds the state of one film slot. The slot draws its own frame, which changes whenever
	/// m_timer reaches m_timerMax, and the length of the array sets how many slots are drawn.
	/// </summary>
	[System.Serializable]
	public class					MB_Film
	{
		public float				m_timerMax;
		[HideInInspector]
		public float				m_timer;
		[HideInInspector]
		public int					m_index;
	}
	public MB_Film[]				m_filmsData;
	
	public float					m_logoSpeed;
	
	public float					m_textSpeed;
	
	public Rect						m_windowClip;
	
	public Rect						m_char01;
	public Rect						m_char02;
	public float					m_charTimer;
	
	public MB_Menu.MB_Menu_Texture	m_titleTexture;
	
	public float					m_angleSpeed;
	
	private MB_Menu					m_menu;
	
	/// <summary>
	/// Y position of the first credit line. It falls by m_textSpeed per second and wraps back below
	/// the clip window.
	/// </summary>
	private float					m_deltaY;
	
	private float					m_angle;
	
	//////////////////////////////////////////////////
	// MONOBEHAVIOUR
	
	public void				Start()
	{
		m_menu = GameObject.Find("Menu").GetComponent<MB_Menu>();
		// The scroll begins from the first line's designed position, not from below the window.
		m_deltaY = m_namesStart.y;
	}
	
	public void				Update()
	{
		int					i;
		
		for (i = 0; i < m_filmsData.Length; i++)
		{
			m_filmsData[i].m_timer += Time.deltaTime;
			if (m_filmsData[i].m_timer >= m_filmsData[i].m_timerMax)
			{
				m_filmsData[i].m_timer = 0.0f;
				// Picks one of the frame textures; the draw below adds one to skip the overlay at
				// index 0.
				m_filmsData[i].m_index = Random.Range(0, m_films.Length - 1);
			}
		}
		
		// The logo moves right. Once its left edge passes the clip's right edge, it restarts one
		// logo width off the clip's left edge; with clip x 100, width 200 and logo width 50, it
		// wraps at x 300 back to x 50.
		m_logo.m_position.x += m_logoSpeed * Time.deltaTime;
		if (m_logo.m_position.x >= m_filmClip.x + m_filmClip.width)
			m_logo.m_position.x = m_filmClip.x - m_logo.m_position.width;
		
		// This 3-second cycle drives the character frames in OnGUI: the first character shows its
		// alternate frame from 2.0 to 2.4 s and the second from 1.0 to 1.4 s.
		m_charTimer += Time.deltaTime;
		if (m_charTimer >= 3.0f)
			m_charTimer = 0.0f;
		
		// The list resets once the bottom of the last line is more than 50 units above the clip
		// top. With 10 lines of 30, clip y 100 and height 400, m_deltaY jumps to 500 when it drops
		// below -250.
		m_deltaY -= m_textSpeed * Time.deltaTime;
		if (m_deltaY + (m_namesNb * m_namesDeltaY) < m_windowClip.y - 50.0f)
			m_deltaY = m_windowClip.y + m_windowClip.height;
		
		// A single add or subtract keeps the angle in [0, 360) while one frame turns it by less
		// than 360 degrees, for speeds of either sign.
		m_angle += m_angleSpeed * Time.deltaTime;
		if (m_angle < 0.0f)
			m_angle += 360.0f;
		if (m_angle >= 360.0f)
			m_angle -= 360.0f;
	}
	
	public void				OnGUI()
	{
		int					i;
		Rect				rect;
		
		GUI.depth = m_depth;
		m_menu.DrawBackground();
		
		// cogs
		rect = m_cogs.m_position;
		Utility_Misc.DrawTextureRotation(rect, new Rect(0.0f, 0.0f, 0.0f, 0.0f), m_angle, m_cogs.m_texture);
		// The second cog sits one screen width to the right and turns the opposite way.
		rect.x += Utility_Misc.m_screenRect.width;
		Utility_Misc.DrawTextureRotation(rect, new Rect(0.0f, 0.0f, 0.0f, 0.0f), -m_angle, m_cogs.m_texture);
		
		// title
		if (MB_PersistentData.m_instance.GetLanguage() != "_Ru")
		{
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_title), MB_PersistentData.m_instance.GetText(41), m_menu.m_style06, false, 0, 0, Color.red, Color.black, TextAnchor.MiddleCenter, Vector3.one * 0.6f);
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_titlePym), MB_PersistentData.m_instance.GetText(75), m_menu.m_style07, false, 0, 0, Color.black, Color.black, TextAnchor.MiddleCenter, Vector3.one * 0.73f);
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_titleSub), MB_PersistentData.m_instance.GetText(42), m_menu.m_style01, false, 0, 0, Color.black, Color.black, TextAnchor.MiddleCenter, Vector3.one * 0.45f);
		}
		else
		{
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_titleTexture.m_position), m_titleTexture.m_texture);
		}
		
		// film
		GUI.BeginGroup(Utility_Misc.UpdateDimension(m_filmClip));
		// The current window offset is zeroed only while the logo is placed against m_filmClip
		// inside the group, then restored from m_screenRectWindow.
		Utility_Misc.m_screenRectWindowCur.x = Utility_Misc.m_screenRectWindowCur.y = 0.0f;
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_logo.m_position, m_filmClip), m_logo.m_texture);
		Utility_Misc.m_screenRectWindowCur = Utility_Misc.m_screenRectWindow;
		GUI.EndGroup();
		rect = m_film;
		// Each slot draws its chosen frame with m_films[0] drawn over it, and the slots are laid
		// edge to edge by stepping x by the rect width.
		for (i = 0; i < m_filmsData.Length; i++)
		{
			GUI.DrawTexture(Utility_Misc.UpdateDimension(rect), m_films[m_filmsData[i].m_index+1]);
			GUI.DrawTexture(Utility_Misc.UpdateDimension(rect), m_films[0]);
			rect.x += rect.width;
		}
		
		// chars
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_char01), m_chars[m_charTimer <= 2.0f || m_charTimer >= 2.4f ? 0 : 1]);
		// Frames 0 and 1 belong to the first character, and frames 2 and 3 to the second.
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_char02), m_chars[m_charTimer <= 1.0f || m_charTimer >= 1.4f ? 2 : 3]);
		
		// credits
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_window.m_position), m_window.m_texture);
		GUI.BeginGroup(Utility_Misc.UpdateDimension(m_windowClip));
		// Line i sits i * m_namesDeltaY below m_deltaY and shows text m_firstCreditsIndex + i, so
		// the credits are consecutive text entries; the group clips lines outside m_windowClip.
		for (i = 0; i < m_namesNb; i++)
		{
			rect = m_namesStart;
			rect.y = m_deltaY + (i * m_namesDeltaY);
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(rect, m_windowClip), MB_PersistentData.m_instance.GetText(MB_PersistentData.m_instance.m_firstCreditsIndex + i), m_menu.m_style02, false, 0, 0, m_color02, Color.black, TextAnchor.MiddleCenter, Vector3.one);
		}
		GUI.EndGroup();
		
		// web site
		if (m_web.GuiButton(Utility_Misc.UpdateDimension(m_web.m_position), MB_PersistentData.m_instance.GetText(60), m_web.m_style, false, m_menu.m_style01))
			Application.OpenURL(MB_PersistentData.m_caltabexWeb);
		
		// version
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_version), MB_PersistentData.m_instance.m_version, m_menu.m_style02, false, 0, 0, Color.white, Color.black, TextAnchor.MiddleRight, Vector3.one);
		
		// button back
		if (m_back.GuiButton(Utility_Misc.UpdateDimension(m_back.m_position), string.Empty, m_back.m_style))
			m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateSettings, false, MB_PersistentData.m_instance.m_world, true, true, 1);
	}
}
