using UnityEngine;
using System;

/// <summary>
/// Holds per-button animation state, so one instance must not be shared by two drawn buttons.
/// </summary>
[System.Serializable]
public class MB_Menu_Button
{
	public enum MB_Button_Type
	{
		MB_Behaviour_None,
		MB_Behaviour_Move,
	};

	public enum MB_Button_TypeClick
	{
		MB_Behaviour_None,
		MB_Behaviour_StretchX,
		MB_Behaviour_StretchY,
		MB_Behaviour_StretchXY,
	};

	// Constructor by copy
	public MB_Menu_Button(MB_Menu_Button val)
	{
		m_style = val.m_style;
		m_position = val.m_position;
		m_type = val.m_type;
		m_typeClick = val.m_typeClick;
		m_timerMax = val.m_timerMax;
		m_timerClickedMax = val.m_timerClickedMax;
		m_factor = val.m_factor;
		m_factorClicked = val.m_factorClicked;
		m_rotationSpeed = val.m_rotationSpeed;
		
		m_clicked = val.m_clicked;
		m_timer = val.m_timer;
		m_timerClick = val.m_timerClick;
		m_angle = val.m_angle;
		m_deltaPosition = val.m_deltaPosition;
		m_rotationAngle = val.m_rotationAngle;
	}

	// Button with normal and pressed mode
	public GUIStyle 				m_style;
	public Rect						m_position;
	public MB_Button_Type 			m_type;
	public MB_Button_TypeClick 		m_typeClick;
	public float					m_timerMax;
	public float					m_timerClickedMax;
	public float					m_factor;
	public float					m_factorClicked;
	public float					m_rotationSpeed;

	private bool					m_clicked;
	private float					m_timer;
	private float					m_timerClick;
	private float					m_angle;
	private Vector2					m_deltaPosition = Vector2.zero;
	private float					m_rotationAngle;
	private AudioSource				m_buttonSound;

	// Button code
	public bool GuiButton(Rect rect, string str, GUIStyle style, bool blocked = false, GUIStyle styleFont = null, bool styleFirst = false)
	{
		bool ret = false;

		// Only for rotation button created at the center of button
		m_rotationAngle += m_rotationSpeed * Time.deltaTime;
		if (m_rotationAngle >= 360.0f)
			m_rotationAngle -= 360.0f;
		if (m_rotationAngle <= -360.0f)
			m_rotationAngle += 360.0f;

		// Two animations, first while not state, then while clicked
		if (!m_clicked)
		{
			switch(m_type)
			{
				case MB_Button_Type.MB_Behaviour_None :		break;
				// Idle wobble: one full sine cycle every m_timerMax seconds. m_timerMax must not
				// be zero. With factor 10 at a quarter period, the width shrinks by 10 and x
				// shifts right by 5, so the button stays centred.
				case MB_Button_Type.MB_Behaviour_Move :		m_angle = (360.0f * m_timer)/m_timerMax;
															if (m_angle >= 360.0f)
																m_angle -= 360.0f;
															m_deltaPosition.x = -Mathf.Sin(Mathf.Deg2Rad * m_angle) * m_factor;
															rect.x -= (m_deltaPosition.x)/2.0f;			// Divide by 2, centered on button
															rect.width += m_deltaPosition.x;
															break;
			}
		}
		else
		{
			switch(m_typeClick)
			{
				case MB_Button_TypeClick.MB_Behaviour_None :		break;
				// One half sine pulse over m_timerClickedMax, so the button grows and comes back
				// to its size. At half the time and factor 8 it is 8 wider.
				case MB_Button_TypeClick.MB_Behaviour_StretchX :	m_angle = (180.0f * m_timerClick) / m_timerClickedMax;
																	if (m_angle >= 180.0f)
																		m_angle = 0f;
																	m_deltaPosition.x = Mathf.Sin(Mathf.Deg2Rad * m_angle) * m_factorClicked;
																	rect.x -= (m_deltaPosition.x)/2.0f;			// Divide by 2, centered on button
																	rect.width += m_deltaPosition.x;
																	break;
				case MB_Button_TypeClick.MB_Behaviour_StretchY :	m_angle = (180.0f * m_timerClick) / m_timerClickedMax;
																	if (m_angle >= 180.0f)
																		m_angle = 0f;
																	m_deltaPosition.y = Mathf.Sin(Mathf.Deg2Rad * m_angle) * m_factorClicked;
																	rect.y -= (m_deltaPosition.y)/2.0f;			// Divide by 2, centered on button
																	rect.height += m_deltaPosition.y;
																	break;
				case MB_Button_TypeClick.MB_Behaviour_StretchXY :	m_angle = (180.0f * m_timerClick) / m_timerClickedMax;
																	if (m_angle >= 180.0f)
																		m_angle = 0f;
																	// Square effect
																	m_deltaPosition.y = m_deltaPosition.x = Mathf.Sin(Mathf.Deg2Rad * m_angle) * m_factorClicked;
																	rect.x -= (m_deltaPosition.x)/2.0f;			// Divide by 2, centered on button
																	rect.y -= (m_deltaPosition.y)/2.0f;
																	rect.width += m_deltaPosition.x;
																	rect.height += m_deltaPosition.y;
																	break;

			}		// switch
		}

		// Get textures
		Texture2D oldNormal = style.normal.background; 
		Texture2D oldActive = style.active.background;

		// Note: Is some GUI pressed I will not swap textures
		if (m_clicked)
			style.normal.background = style.active.background;
		else
			style.active.background = style.normal.background;

		// As we can change fonts in the menu, I need to assign same fonts to the active and normal style
		if (styleFont != null)
		{
			style.font = styleFont.font;
			if (styleFirst == false)
			{
				// First use all the same color, in Settings that change by sliders we need to change each style in different colors
				style.normal.textColor = styleFont.normal.textColor;
				style.active.textColor = styleFont.normal.textColor;
			}
		}

		// Must I rotate
		if (m_rotationSpeed != 0.0f)
		{
			// Rotate current texture
			Utility_Misc.DrawTextureRotation(Utility_Misc.GetDimensionInv(rect), new Rect(0.0f, 0.0f, 0.0f, 0.0f), m_rotationAngle, style.normal.background);

			// Clear textures
			style.normal.background = style.active.background = null;
		}

		// After changing the rect in any case I need to call to GUI button
		if (GUI.Button(rect, str, style) && !blocked)
			m_clicked = true;

		// Restore GUI button
		style.normal.background = oldNormal;
		style.active.background = oldActive;

		// Wait time
		if (m_clicked)
		{
			// The sound plays only on the first frame of a click, while the timer is still zero.
			if (m_timerClick == 0.0f)
			{
				// Maybe the behaviour will be different and depends on the button
				if (m_buttonSound == null)
					m_buttonSound = Utility_Misc.FindChildByName(MB_PersistentData.m_instance.transform, "SoundButton").GetComponent<AudioSource>();
				MB_PersistentData.m_instance.PlaySound(m_buttonSound, true);
			}
			m_timer = 0.0f;
			m_timerClick += Time.deltaTime;
			// The click is reported as true only when the press animation ends, so actions are
			// delayed by m_timerClickedMax seconds.
			if (m_timerClick >= m_timerClickedMax)
			{
				m_clicked = false;
				m_timerClick = 0.0f;
				m_angle = 0.0f;
				ret = true;
			}
		}
		else
		{
			m_timer += Time.deltaTime;
			m_timerClick = 0.0f;
			if (m_timer > m_timerMax)
				m_timer -= m_timerMax;
		}

		return(ret);
	}

}			// class MB_Menu_Button
