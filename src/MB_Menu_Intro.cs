/*
 * Shows the intro logo over a full-screen background and leaves for the main menu on a tap
 * anywhere or after 4 seconds. Leaving starts a white fade, sets MB_Menu to the main state and
 * calls AskForReview.
 */
using UnityEngine;

public class MB_Menu_Intro : MonoBehaviour
{
	//////////////////////////////////////////////////
	// ATTRIBUTES
	
	public int						m_depth;
	public Texture2D				m_background;
	public MB_Menu.MB_Menu_Texture	m_logo;
	
	private MB_Menu					m_menu;
	
	private float					m_timer;
	
	//////////////////////////////////////////////////
	// MONOBEHAVIOUR
	
	public void				Start()
	{
		m_menu = GameObject.Find("Menu").GetComponent<MB_Menu>();
	}
	
	public void				Update()
	{
		// Seconds since the screen started; it is never reset here.
		m_timer += Time.deltaTime;
	}
	
	public void				OnGUI()
	{
		GUI.depth = m_depth;
		GUI.DrawTexture(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect), m_background);
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_logo.m_position), m_logo.m_texture);
		// The invisible full-screen button reacts to a tap at any time, while the timed exit fires
		// only while GetStateWanted reports MB_MenuStateNone.
		if (GUI.Button(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect), string.Empty, m_menu.m_style01) ||
			(m_timer >= 4.0f && m_menu.GetStateWanted() == MB_Menu.MB_MenuState.MB_MenuStateNone))
		{
			MB_PersistentData.m_instance.GetFade().SetState(MB_Fade.MB_FadeType.MB_FadeColor, true, Color.white, 0.5f, 0.0f, false, 1, MB_PersistentData.m_instance.m_world);
			m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateMain, false, MB_PersistentData.m_instance.m_world, true, false, 1);
			MB_PersistentData.m_instance.GetEtCaetera().AskForReview();
		}
	}
}
