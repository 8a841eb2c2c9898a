/*
 * Draws and runs the main menu screen with Unity's immediate-mode GUI. Update advances two
 * animated values every frame, the banner slide offset and a blinking tint, and raises an alert
 * when Escape is pressed. OnGUI then draws the title, the navigation buttons, the animated
 * character and the Giftiz button, and calls DrawBanner, DrawPopup and DrawPoppop, which use those
 * values. Start must run before any drawing, because m_menu supplies the background and text
 * styles. m_bannerOn, m_popupOn and m_poppopOn keep their values between frames, so a click in one
 * GUI pass takes effect from the next Update or OnGUI onwards.
 */
using UnityEngine;

public class MB_Menu_Main : MonoBehaviour
{
	public int						m_depth = 0;
	public MB_Menu.MB_Menu_Texture	m_background;
	public Rect						m_title;
	public Rect						m_titlePym;
	public Rect						m_titleSub;
	public MB_Menu_Button			m_play;
	public MB_Menu_Button			m_store;
	public MB_Menu_Button			m_leaderBoard;
	public MB_Menu_Button			m_settings;
	public MB_Menu_Button			m_tutorial;
	public MB_Menu_Button			m_raptr;
	public MB_Menu_Button			m_gameCenter;
	public MB_Menu_Button			m_faceBook;
	public MB_Menu_Button			m_twitter;
	public MB_Menu_Button			m_banner;
	public MB_Menu_Button			m_giftiz;
	public MB_Menu_Button			m_face2;
	public Rect						m_character;
	public MB_Menu.MB_Menu_Texture	m_bannerCenter;
	public Texture2D[]				m_characterOn;
	public Texture2D[]				m_characterOff;
	/// <summary>
	/// Units per second at which m_bannerY moves toward its limit or back toward zero.
	/// </summary>
	public float					m_bannerSpeed = 0.0f;
	/// <summary>
	/// Upper clamp for m_bannerY, so it sets how far the banner can slide open.
	/// </summary>
	public float					m_bannerXMax = 0.0f;
	public Rect						m_raptrNoGameCenter;
	public Rect						m_faceBookNoGameCenter;
	public Rect						m_twitterNoGameCenter;
	public Rect						m_popupNb;
	public MB_Menu_Button			m_popupBall;
	public MB_Menu_Button			m_popupCancel;
	public MB_Menu.MB_Menu_Texture	m_popupBackground;
	public Rect						m_popupTitle;
	public MB_Menu.MB_Menu_Texture	m_popupPoint;
	public MB_Menu.MB_Menu_Texture	m_popupItemIcon;
	public Rect						m_popupItemText;
	public float					m_popupItemDeltay = 0.0f;
	public float					m_colorSpeed = 0.0f;
	public float					m_colorFactor = 0.0f;
	public Color					m_colorBlink = Color.white;
	public MB_Menu.MB_Menu_Texture	m_titleTexture;
	public MB_Menu.MB_Menu_Texture	m_poppopBackground;
	public MB_Menu_Button			m_poppopB;
	public Rect						m_poppopText;
	public Texture2D				m_textureInvisible;
	public Texture2D				m_textureNaked;
	public Texture2D				m_textureBadge;
	public Texture2D				m_textureWarning;
	public Texture2D				m_textureInvisiblea;
	public Texture2D				m_textureNakeda;
	public Texture2D				m_textureBadgea;
	public Texture2D				m_textureWarninga;
	MB_Menu							m_menu = null;
	/// <summary>
	/// Current slide offset, kept between 0 and m_bannerXMax. DrawBanner subtracts it from the
	/// banner's y, so the banner and its panel shift together as it grows.
	/// </summary>
	float							m_bannerY = 0.0f;
	bool							m_bannerOn = false;
	bool							m_popupOn = false;
	bool							m_poppopOn = false;
	Color							m_color = Color.white;
	float							m_angle = 0.0f;
	/// <summary>
	/// Passed to the main buttons' GuiButton calls. OnGUI sets it to false at the start of each
	/// pass.
	/// </summary>
	bool							m_buttonsBlocked = false;
	
	public void Start()
	{
		m_menu = GameObject.Find("Menu").GetComponent<MB_Menu>();
	}
	
	public void Update()
	{
		// Slides toward the open limit while m_bannerOn is true and back to zero otherwise,
		// clamping at both ends so the offset never overshoots.
		if (m_bannerOn == true)
		{
			m_bannerY += m_bannerSpeed * Time.deltaTime;
			if (m_bannerY >= m_bannerXMax)
				m_bannerY = m_bannerXMax;
		}
		else
		{
			m_bannerY -= m_bannerSpeed * Time.deltaTime;
			if (m_bannerY < 0.0f)
				m_bannerY = 0.0f;
		}
		// Keeps the angle in [0, 360) with one correction per frame, so it does not grow without
		// bound. Example: colorSpeed 180 gives a full blink cycle every 2 seconds.
		m_angle += m_colorSpeed * Time.deltaTime;
		if (m_angle < 0.0f)
			m_angle += 360.0f;
		if (m_angle >= 360.0f)
			m_angle -= 360.0f;
		// Blends between m_colorBlink and white: sin = 1 gives white, sin = -1 gives m_colorBlink,
		// and sin = 0 gives their midpoint.
		m_color = (m_colorBlink + Color.white) / 2.0f + Mathf.Sin(Mathf.Deg2Rad * m_angle) * (Color.white - m_colorBlink) / 2.0f;
		// The blend would also vary alpha if m_colorBlink is not opaque, so alpha is pinned to
		// keep the tinted button fully visible.
		m_color.a = 1.0f;

		// In Unity, Escape is also the Android back key. The alert is built from text entries 95
		// to 98.
		if (Input.GetKeyDown(KeyCode.Escape) == true)
		{
			MB_PersistentData.m_instance.GetEtCaetera().AlertText(MB_PersistentData.m_instance.GetText(95), MB_PersistentData.m_instance.GetText(96), MB_PersistentData.m_instance.GetText(97), MB_PersistentData.m_instance.GetText(98), true);
		}
	}
	
	/// <summary>
	/// Nothing is drawn unless there are push messages. The ball button opens the list, and Cancel
	/// closes it and clears the messages, so the ball disappears on the next pass.
	/// </summary>
	public void DrawPopup()
	{
		Rect rect;
		
		System.Collections.Generic.List<string> messages = MB_PersistentData.m_instance.GetEtCaetera().GetPushMessages();
		if (messages.Count > 0)
		{
			if (m_popupBall.GuiButton(Utility_Misc.UpdateDimension(m_popupBall.m_position), string.Empty, m_popupBall.m_style, m_buttonsBlocked, null, false))
			{
				m_popupOn = true;
			}
			// The unread-news count badge is shown independently of whether the popup is open.
			if (MB_PersistentData.m_instance.GetEtCaetera().GetNewsNewNb() > 0)
			{
				GUI.DrawTexture(Utility_Misc.UpdateDimension(m_popupItemIcon.m_position), m_popupItemIcon.m_texture);
				Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_popupNb), string.Empty + MB_PersistentData.m_instance.GetEtCaetera().GetNewsNewNb(), m_menu.m_style01,
				                      false, 0, 0, Color.white, Color.black, TextAnchor.MiddleCenter, Vector3.one);
			}
			if (m_popupOn == true)
			{
				GUI.DrawTexture(Utility_Misc.UpdateDimension(m_popupBackground.m_position), m_popupBackground.m_texture);
				// Cancel passes false for blocking, so it stays clickable whatever
				// m_buttonsBlocked holds.
				if (m_popupCancel.GuiButton(Utility_Misc.UpdateDimension(m_popupCancel.m_position), string.Empty, m_popupCancel.m_style, false, null, false))
				{
					m_popupOn = false;
					MB_PersistentData.m_instance.GetEtCaetera().ClearPushMessages();
				}
				Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_popupTitle), MB_PersistentData.m_instance.GetText(92), m_menu.m_style05,
				                      false, 0, 0, new Color(0.6f, 0.0f, 0.0f), Color.black, TextAnchor.MiddleCenter, Vector3.one);
				// rect acts as a per-item offset passed to UpdateDimension. Its y drops by
				// m_popupItemDeltay after each message, so the third message is drawn at -2 ×
				// m_popupItemDeltay.
				rect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
				for (int i = 0; i < messages.Count; i++)
				{
					GUI.DrawTexture(Utility_Misc.UpdateDimension(m_popupPoint.m_position, rect), m_popupPoint.m_texture);
					// m_style02 is a shared style, so word wrap is enabled only for this call and
					// turned off again straight after it.
					m_menu.m_style02.wordWrap = true;
					Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_popupItemText, rect), string.Empty + messages[i], m_menu.m_style02,
					                      false, 0, 0, Color.black, Color.black, TextAnchor.UpperLeft, Vector3.one);
					m_menu.m_style02.wordWrap = false;
					rect.y -= m_popupItemDeltay;
				}
			}
		}
	}
	
	/// <summary>
	/// The persistent m_ohmygod flag is consumed here and latched into m_poppopOn, so the dialog
	/// stays up after the flag is cleared until its button is pressed.
	/// </summary>
	public void DrawPoppop()
	{
		if (MB_PersistentData.m_instance.m_ohmygod == true)
		{
			m_poppopOn = true;
			MB_PersistentData.m_instance.m_ohmygod = false;
		}
		if (m_poppopOn == true)
		{
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_poppopBackground.m_position), m_poppopBackground.m_texture);
			// Wrapping is switched on only around this text, because m_style01 is shared with
			// other menu text.
			m_menu.m_style01.wordWrap = true;
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_poppopText), MB_PersistentData.m_instance.GetText(135), m_menu.m_style01,
			                      false, 0, 0, m_menu.m_style02.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);
			m_menu.m_style01.wordWrap = false;
			if (m_poppopB.GuiButton(Utility_Misc.UpdateDimension(m_poppopB.m_position), MB_PersistentData.m_instance.GetText(136), m_poppopB.m_style, false, m_menu.m_style01, false))
			{
				m_poppopOn = false;
			}
		}
	}
	
	/// <summary>
	/// Positions the banner and its centre panel from m_bannerY, toggles the slide on a banner
	/// click, and lays out the social buttons inside the panel.
	/// </summary>
	public void DrawBanner()
	{
		Rect rect;
		
		// The panel sits 32 units below the banner's y. Example: banner y 600 and m_bannerY 100
		// give a panel y of 532.
		float deltay = 32.0f;
		// Writes into the serialized rect every pass, so the value set in the inspector is
		// replaced at runtime.
		m_bannerCenter.m_position.y = m_banner.m_position.y - m_bannerY + deltay;
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_bannerCenter.m_position), m_bannerCenter.m_texture);
		
		rect = m_banner.m_position;
		rect.y = m_banner.m_position.y - m_bannerY;
		if (m_banner.GuiButton(Utility_Misc.UpdateDimension(rect), string.Empty, m_banner.m_style, m_buttonsBlocked, null, false))
		{
			m_bannerOn = !m_bannerOn;
		}
		
		rect = m_bannerCenter.m_position;
		// Inside the group, child rects are relative to the panel. The window offset's x and y are
		// zeroed for the group and restored before EndGroup, so drawing after the group uses the
		// full window again.
		GUI.BeginGroup(Utility_Misc.UpdateDimension(rect));
		Utility_Misc.m_screenRectWindowCur.x = Utility_Misc.m_screenRectWindowCur.y = 0.0f;
		
		// Without leaderboards the Game Center button is skipped and the other three buttons use
		// their alternate NoGameCenter rects.
		bool leaderBoardEnabled = MB_PersistentData.m_instance.GetGameCenter().IsLeaderBoardEnable();
		if (leaderBoardEnabled == true)
		{
			rect = new Rect(m_raptr.m_position);
		}
		else
		{
			rect = new Rect(m_raptrNoGameCenter);
		}
		if (m_raptr.GuiButton(Utility_Misc.UpdateDimension(rect), string.Empty, m_raptr.m_style, m_buttonsBlocked, null, false))
		{
			Application.OpenURL(MB_PersistentData.m_woaRaptr);
		}
		
		if (leaderBoardEnabled == true)
		{
			rect = new Rect(m_gameCenter.m_position);
			if (m_gameCenter.GuiButton(Utility_Misc.UpdateDimension(rect), string.Empty, m_gameCenter.m_style, m_buttonsBlocked, null, false))
			{
				MB_PersistentData.m_instance.GetGameCenter().ShowLeaderBoard();
			}
		}
		
		if (leaderBoardEnabled == true)
		{
			rect = new Rect(m_faceBook.m_position);
		}
		else
		{
			rect = new Rect(m_faceBookNoGameCenter);
		}
		if (m_faceBook.GuiButton(Utility_Misc.UpdateDimension(rect), string.Empty, m_faceBook.m_style, m_buttonsBlocked, null, false))
		{
			Application.OpenURL(MB_PersistentData.m_caltabexFaceBook);
		}

		if (leaderBoardEnabled == true)
		{
			rect = new Rect(m_twitter.m_position);
		}
		else
		{
			rect = new Rect(m_twitterNoGameCenter);
		}
		if (m_twitter.GuiButton(Utility_Misc.UpdateDimension(rect), string.Empty, m_twitter.m_style, m_buttonsBlocked, null, false))
		{
			Application.OpenURL(MB_PersistentData.m_caltabexTwitter);
		}
		
		Utility_Misc.m_screenRectWindowCur = Utility_Misc.m_screenRectWindow;
		GUI.EndGroup();
	}

	
	/// <summary>
	/// Draw order sets layering and enabling. While the poppop dialog is open, everything drawn
	/// before GUI.enabled is restored is disabled, and the dialog is drawn last so its button still
	/// works.
	/// </summary>
	public void OnGUI()
	{
		m_buttonsBlocked = false;
		
		GUI.depth = m_depth;
		GUI.enabled = !m_poppopOn;
		
		m_menu.DrawBackground();
		
		// For "_Ru" a single title texture replaces the three text titles.
		if (MB_PersistentData.m_instance.GetLanguage() != "_Ru")
		{
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_title), MB_PersistentData.m_instance.GetText(41), m_menu.m_style06,
			                      false, 0, 0, Color.red, Color.black, TextAnchor.MiddleCenter, Vector3.one);
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_titlePym), MB_PersistentData.m_instance.GetText(75), m_menu.m_style07,
			                      false, 0, 0, Color.black, Color.black, TextAnchor.MiddleCenter, Vector3.one * 1.2f);
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_titleSub), MB_PersistentData.m_instance.GetText(42), m_menu.m_style01,
			                      false, 0, 0, Color.black, Color.black, TextAnchor.MiddleCenter, Vector3.one * 0.7f);
		}
		else
		{
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_titleTexture.m_position), m_titleTexture.m_texture);
		}
		// The store button blinks with m_color only while something can be bought. GUI.color is
		// reset to white afterwards so later widgets are not tinted.
		if (MB_PersistentData.m_instance.SomethingToBuy() == true)
		{
			GUI.color = m_color;
		}
		if (m_store.GuiButton(Utility_Misc.UpdateDimension(m_store.m_position), string.Empty, m_store.m_style, m_buttonsBlocked, null, false))
		{
			m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateStore, false, MB_PersistentData.m_instance.m_world, true, false, 1);
		}
		GUI.color = Color.white;
		if (m_leaderBoard.GuiButton(Utility_Misc.UpdateDimension(m_leaderBoard.m_position), string.Empty, m_leaderBoard.m_style, m_buttonsBlocked, null, false))
		{
			m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateLeaderBoard, false, MB_PersistentData.m_instance.m_world, true, false, 1);
		}
		if (m_settings.GuiButton(Utility_Misc.UpdateDimension(m_settings.m_position), string.Empty, m_settings.m_style, m_buttonsBlocked, null, false))
		{
			m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateSettings, false, MB_PersistentData.m_instance.m_world, true, false, 1);
		}
		if (m_tutorial.GuiButton(Utility_Misc.UpdateDimension(m_tutorial.m_position), string.Empty, m_tutorial.m_style, m_buttonsBlocked, null, false))
		{
			MB_PersistentData.m_instance.LoadLevel("Tutorials", true);
		}
		if (m_play.GuiButton(Utility_Misc.UpdateDimension(m_play.m_position), string.Empty, m_play.m_style, m_buttonsBlocked, null, false))
		{
			m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateLevel, false, MB_PersistentData.m_instance.m_world, true, false, 1);
		}
		// Switches frame every whole second, for example Time.time 3.4 → 3 (odd) → On texture.
		// Both arrays need an entry at every index GetCharacter can return.
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_character),
		                (((int)Time.time % 2) == 0) ? m_characterOff[MB_PersistentData.m_instance.GetCharacter()] : m_characterOn[MB_PersistentData.m_instance.GetCharacter()]);
		Texture2D normalTexture, activeTexture;
		GetGiftizButtonTexture(out normalTexture, out activeTexture);
		// The style backgrounds are replaced on every pass, so the button always shows the current
		// Giftiz state.
		m_giftiz.m_style.normal.background = normalTexture;
		m_giftiz.m_style.active.background = activeTexture;
		if (m_giftiz.GuiButton(Utility_Misc.UpdateDimension(m_giftiz.m_position), string.Empty, m_giftiz.m_style, m_buttonsBlocked, null, false))
		{
			GiftizBinding.buttonClicked();
		}
		// Because && short-circuits, the face2 button is neither drawn nor clickable once a
		// Facebook id exists.
		if((MB_PersistentData.m_instance.GetFaceBookId().Length == 0)&&(m_face2.GuiButton(Utility_Misc.UpdateDimension(m_face2.m_position)
				,string.Empty, m_face2.m_style,m_buttonsBlocked,null,false) )){
			if (MB_PersistentData.m_instance.GetSocialNetwork().IsLoginFaceBook() == false)
			{
				m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateSettings, false, MB_PersistentData.m_instance.m_world, true, false, 1);
				MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogInit();
				MB_PersistentData.m_instance.GetSocialNetwork().FacebookShare(string.Empty, string.Empty, string.Empty, true);
			}
		}
		// The banner and popup are drawn while GUI.enabled may still be false, so the poppop
		// dialog disables them too.
		DrawBanner();
		DrawPopup();
		GUI.enabled = true;
		DrawPoppop();
	}
	
	/// <summary>
	/// Maps each Giftiz state to its normal and pressed textures. Warning and any value not listed
	/// both use the warning pair, so both out parameters are always assigned.
	/// </summary>
	public void GetGiftizButtonTexture(out Texture2D normalTexture, out Texture2D activeTexture)
	{
		switch (GiftizBinding.giftizButtonState)
		{
		case GiftizBinding.GiftizButtonState.Invisible:
			normalTexture = m_textureInvisible;
			activeTexture = m_textureInvisiblea;
			break;
		case GiftizBinding.GiftizButtonState.Naked:
			normalTexture = m_textureNaked;
			activeTexture = m_textureNakeda;
			break;
		case GiftizBinding.GiftizButtonState.Badge:
			normalTexture = m_textureBadge;
			activeTexture = m_textureBadgea;
			break;
		case GiftizBinding.GiftizButtonState.Warning:
		default:
			normalTexture = m_textureWarning;
			activeTexture = m_textureWarninga;
			break;
		}
	}
	
}
