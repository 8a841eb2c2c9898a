/*
 * Shows a paged tutorial that can be swiped, plus a back button to the menus. Update turns
 * horizontal drags of the first touch inside m_touchRect into a fractional page offset,
 * m_scrollOffset, clamped to the page range. When no such drag is going on, it eases that offset
 * to the nearest whole page. OnGUI draws the background, pages, title and button, and OnGUIPages
 * turns the same offset into a horizontal shift of one screen width per page and into the position
 * of the active page dot.
 */
using UnityEngine;

/// <summary>
///  Tutorial.
/// </summary>
public class MB_Tutorial : MonoBehaviour 
{
	public int m_depth;
	public Texture2D m_background;
	public Texture2D m_underLine;
	public Texture2D m_cursorDot;
	public Texture2D m_cursorDotActive;
	
	// custom objects
	public Rect m_cursorStart;
	public float m_cursorDelta;
	public MB_Menu_Button m_start;
	
	// fonts and styles
	public Font m_fonts01_Small;
	public Font m_fonts01_Medium;
	public GUIStyle m_style01;
	
	// pages
	public Rect[] m_underlines;
	public Rect[] m_texts;
	public Rect[] m_images;
	public Texture2D[] m_pictures;
	public int[] m_indexes;
	
	//title
	public MB_Menu.MB_Menu_Texture m_title;
	
	// events
	public Rect m_touchRect;
	/// <summary>
	/// Tripled in Start, so the default becomes 0.09 pages per design unit of drag.
	/// </summary>
	public float m_scrollSpeed = 0.03f;
	
	private int m_index;
	
	public int m_maxPerPage = 3;
	private float m_scrollOffsetUnit;
	private float m_scrollOffset;
	
	private float m_movetimer;
	
	/// <summary>
	/// Start use for initializations.
	/// </summary>
	public void Start()
	{
		if(Utility_Misc.SmallScreen() == Utility_Misc.MB_ScreenSize.MB_Small)
		{
			m_style01.font = m_fonts01_Small;
		}
		else if(Utility_Misc.SmallScreen() == Utility_Misc.MB_ScreenSize.MB_Medium)
		{
			m_style01.font = m_fonts01_Medium;
		}
		m_scrollOffsetUnit = Utility_Misc.m_screenRect.width;
		m_scrollOffset = 0.0f;
		// Multiplies the stored field, so every later use sees the tripled speed.
		m_scrollSpeed *= 3.0f;
		ResetLanguage();
		
		MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogExit();
	}
	
	/// <summary>
	/// Resets the language.
	/// </summary>
	public void ResetLanguage()
	{
		// language
		string pageLanguage = string.Empty;
		string pageLanguageExtension = string.Empty;
		// "_Us" shares the "_En" fonts; only "_Ru" and "_Ja" load fonts from their own Languages
		// subfolder, the others from Fonts directly.
		string currentLanguage = MB_PersistentData.m_instance.m_languages[MB_PersistentData.m_instance.m_player.m_language].m_language;
		if(currentLanguage == "_Us")
		{
			currentLanguage = "_En";
		}
		
		if(currentLanguage == "_Ru")
		{
			pageLanguage = "Languages/_Ru/";
		}
		if(currentLanguage == "_Ja")
		{
			pageLanguage = "Languages/_Ja/";
		}
		// Reloads a font with the same name as the current one, so it must run after Start has
		// picked the screen-size font; for Russian it loads "Fonts/Languages/_Ru/" plus that name.
		m_style01.font = Resources.Load("Fonts/" + pageLanguage + m_style01.font.name + pageLanguageExtension) as Font;
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	public void Update()
	{
		bool isTouched = false;
		
		// drag, in design units
		Rect dragRect;
		
		// control
		float max = (m_indexes.Length - 1) / m_maxPerPage;
		
		// swipe
		if(Input.touchCount == 0)
		{
			m_movetimer = 0.0f;
		}
		
		// Touch positions count from the bottom of the screen while GUI rects count from the top,
		// so y is flipped before the hit test against the scaled m_touchRect.
		isTouched = (Input.touchCount > 0 && Utility_Misc.UpdateDimension(m_touchRect).Contains(new Vector2(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y)));
		
		if(Input.touchCount > 0 && isTouched == true)
		{
			m_movetimer += Time.deltaTime;
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				dragRect = m_touchRect;
				dragRect.x = Input.GetTouch(0).deltaPosition.x;
				dragRect = Utility_Misc.GetDimensionInv(dragRect);
				// A rightward drag (positive delta) lowers the offset toward earlier pages; the
				// pixel delta is converted into design units first.
				m_scrollOffset -= dragRect.x * m_scrollSpeed;
				if(m_scrollOffset < 0)
				{
					m_scrollOffset = 0;
				}
				// The bound is the last page index by integer division: 7 entries at 3 per page
				// give (7-1)/3 = 2, so pages 0 to 2.
				if(m_scrollOffset > max)
				{
					m_scrollOffset = max;
				}
			}
		}
		else
		{
			int targetPage = Mathf.RoundToInt(m_scrollOffset);
			bool finishMove = false;
			if(Mathf.Abs(targetPage - m_scrollOffset) > 0.1f)
			{
				// Covers a third of the remaining distance each frame and snaps once within 0.1:
				// from 1.4 the offset goes to about 1.27, 1.18, 1.12, 1.08, then snaps to 1.
				m_scrollOffset += (targetPage - m_scrollOffset) * 1.0f / 3.0f;
			}
			else
			{
				m_scrollOffset = targetPage;
			}
			if(m_scrollOffset == targetPage)
			{
				finishMove = true;
			}
			if(m_scrollOffset < 0)
			{
				m_scrollOffset = 0;
			}
			if(m_scrollOffset > max)
			{
				m_scrollOffset = max;
			}
			int index = (int)(m_scrollOffset);
			// m_index changes only once the offset rests exactly on a whole page.
			if(m_index != index && finishMove == true)
			{
				m_index = index;
			}
		}
	}
	
	/// <summary>
	/// Draws the tutorial pages.
	/// </summary>
	public void OnGUIPages()
	{
		int i, j;
		int max = (m_indexes.Length - 1) / m_maxPerPage;
		// Page i ends up with an offset of (m_scrollOffset - i) screen widths, so the page whose
		// index equals the offset gets no shift.
		Rect animationOffset = new Rect(m_scrollOffset * m_scrollOffsetUnit, 0, 0, 0);
		Rect cursorShift = m_cursorStart;
		for(i = 0; i <= max; i++)
		{
			// underline
			for(j = 0; j < m_underlines.Length; j++)
			{
				GUI.DrawTexture(Utility_Misc.UpdateDimension(m_underlines[j], animationOffset), m_underLine);
			}
			
			// Each page draws m_maxPerPage entries, and m_indexes and m_pictures must hold
			// (max+1)*m_maxPerPage entries.
			for(j = 0; j < m_maxPerPage; j++)
			{
				// texts
				Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_texts[j], animationOffset), MB_PersistentData.m_instance.GetText(MB_PersistentData.m_instance.m_firstTutorialIndex + m_indexes[i * m_maxPerPage + j]), m_style01, false, 0, 0, m_style01.normal.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);

				// pictures
				GUI.DrawTexture(Utility_Misc.UpdateDimension(m_images[j], animationOffset), m_pictures[i * m_maxPerPage + j]);
			}
			// cursor
			GUI.DrawTexture(Utility_Misc.UpdateDimension(cursorShift), m_cursorDot);
			// The page dots form a row, one dot width plus m_cursorDelta apart.
			cursorShift.x += cursorShift.width + m_cursorDelta;
			
			animationOffset.x -= m_scrollOffsetUnit;
		}
		
		// active dot
		cursorShift = m_cursorStart;
		// The active dot slides with the fractional offset, e.g. 1.5 puts it halfway between the
		// second and third dots.
		cursorShift.x += m_scrollOffset * (cursorShift.width + m_cursorDelta);
		GUI.DrawTexture(Utility_Misc.UpdateDimension(cursorShift), m_cursorDotActive);
	}
	
	/// <summary>
	/// Raises the GUI event.
	/// </summary>
	public void OnGUI()
	{
		// background
		GUI.depth = m_depth;
		GUI.DrawTexture(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect), m_background);
			
		// pages
		OnGUIPages();
		
		// title
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_title.m_position), m_title.m_texture);
		
		// texts
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_title.m_position), MB_PersistentData.m_instance.GetText(91), m_style01, false, 0, 0, m_style01.active.textColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);

		// button back
		if(m_start.GuiButton(Utility_Misc.UpdateDimension(m_start.m_position), string.Empty, m_start.m_style) == true)
		{
			// The back button leaves the tutorial by loading the "Menus" level.
			MB_PersistentData.m_instance.LoadLevel("Menus");
		}
	}
}
