/*
 * Draws one page of a level-select menu for the world index in m_world, and lets the player swipe
 * between pages. Start caches the "Menu" component and the popup flag, and CreateList copies the
 * template fields below into one MB_Menu_Item per level. OnGUI draws the world tabs, then a
 * screen-wide group of level cards shifted by the shared scroll offset, each drawn by
 * MB_Menu_Item.OnGUIDisplay. It then draws the buy or treasure button, the cursor dots, the back
 * button and the purchase popup. Update animates the blink colour and runs UpdateSlide, which only
 * page 0 acts on. The scroll offset and touch timers are static, so every page reads the same
 * values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MB_Menu_Level : MonoBehaviour
{
  #region DATA
  /// <summary>
  /// Assigned to GUI.depth at the start of every OnGUI.
  /// </summary>
  public int							m_depth					= 0;
  public Texture2D					m_background			= null;
  public Texture2D					m_photo01				= null;
  public Texture2D					m_photo02				= null;
  public MB_Menu_Button				m_back;
  /// <summary>
  /// Template fields from m_button to m_scoreT are copied into each level item by CreateList.
  /// m_coin, m_cupOnItem and m_padLock are shared by reference.
  /// </summary>
  public MB_Menu_Button				m_button;
  public MB_Menu.MB_Menu_Texture	m_cup;
  public MB_Menu.MB_Menu_Texture	m_cupOff;
  public Texture2D					m_cupOnItem				= null;
  public Texture2D					m_treasure				= null;
  public Texture2D					m_treasureActive		= null;
  /// <summary>
  /// Area for the "found/total" treasure counter shown on page 4.
  /// </summary>
  public Rect						m_treasureNb			= new Rect();
  /// <summary>
  /// OnGUIDisplay reads entries 0, 1 and 2 for every card without a padlock, so this needs at least
  /// three rects.
  /// </summary>
  public Rect[]						m_cups;
  public MB_Menu.MB_Menu_Texture	m_padLock;
  public Texture2D					m_coin					= null;
  public Rect						m_coinRect				= new Rect();
  public MB_Menu.MB_Menu_Text		m_level;
  public MB_Menu.MB_Menu_Text		m_time;
  public MB_Menu.MB_Menu_Text		m_score;
  public MB_Menu.MB_Menu_Text		m_timeT;
  public MB_Menu.MB_Menu_Text		m_scoreT;
  /// <summary>
  /// One offset per level, indexed by level number in OnGUI, so it needs at least as many entries
  /// as the world has levels.
  /// </summary>
  public Vector2[]					m_photos;
  public MB_Menu_Button[]			m_worlds;
  /// <summary>
  /// Holds two textures per world: index i*2 is the inactive tab number and i*2+1 is the active
  /// one. For example, world 2 uses entries 4 and 5.
  /// </summary>
  public Texture2D[]				m_worldsNumbers;
  public Rect[]						m_worldsNumbersRect;
  public Texture2D					m_worldBack				= null;
  public Texture2D					m_worldBackActive		= null;
  public MB_Menu_Button				m_buy;
  public MB_Menu_Button				m_special;
  public MB_Menu.MB_Menu_Texture	m_popupBackground;
  public Texture2D					m_popupTransparent		= null;
  public Texture2D					m_popupButtonOff		= null;
  public MB_Menu.MB_Menu_Texture	m_popupText01;
  public MB_Menu.MB_Menu_Texture	m_popupText02;
  /// <summary>
  /// Entries 0 and 1 are the purchase buttons and entry 2 is the movie button.
  /// </summary>
  public MB_Menu_Button[]			m_popupButtons;
  public MB_Menu_Button				m_popupCancel;
  /// <summary>
  /// Degrees per second added to m_angle, which drives the blink colour.
  /// </summary>
  public float						m_colorSpeed;
  public float						m_colorFactor;
  /// <summary>
  /// Swipes are only tracked while the first touch lies inside this area. Its rect is also the
  /// template for the drag conversion.
  /// </summary>
  public Rect						m_touchRect				= new Rect();
  public Texture2D					m_cursorDot				= null;
  public Texture2D					m_cursorDotActive		= null;
  public Rect						m_cursorStart			= new Rect();
  public float						m_cursorDelta;
  /// <summary>
  /// Multiplied by 7 in Start, so the default becomes 0.21.
  /// </summary>
  public float						m_scrollSpeed			= 0.03f;
  /// <summary>
  /// Page index: 0 also drives sliding, 4 can show the treasure button, and 5 draws nothing.
  /// </summary>
  public int						m_world					= 0;
  #endregion
  
  #region VARIABLES
  [System.Serializable]
  public class MB_Menu_Item
  {
	public MB_Menu_Button				m_button;
	public MB_Menu.MB_Menu_Texture		m_cup;
	public MB_Menu.MB_Menu_Texture		m_cupOff;
	public Texture2D					m_cupOnItem				= null;
	public Texture2D					m_coin					= null;
	public Rect							m_coinRect				= new Rect();
	public Rect[]						m_cups;
	public MB_Menu.MB_Menu_Texture		m_padLock;
	public MB_Menu.MB_Menu_Text			m_level;
	public MB_Menu.MB_Menu_Text			m_time;
	public MB_Menu.MB_Menu_Text			m_score;
	public MB_Menu.MB_Menu_Text			m_timeT;
	public MB_Menu.MB_Menu_Text			m_scoreT;
	
	/// <summary>
	/// Draws one level card inside the group opened by OnGUI. When clicked is false, a touch that
	/// was a drag still draws the button but never loads the level.
	/// </summary>
	public void OnGUIDisplay(MB_Menu_Level window, int world, int level, Vector2 decal, MB_PersistentData.MB_PlayerData player, bool clicked)
	{
	  Vector2	center	= new Vector2();
	  Rect		rect	= new Rect();
	  Rect		groupOffset	= new Rect();
	  
	  // The photo texture tells whether this level's treasure has been found.
	  if(MB_PersistentData.m_instance.m_worlds[world].m_levels[level].m_treasureFound == false)
		m_button.m_style.normal.background = m_button.m_style.active.background = window.m_photo01;
	  else
		m_button.m_style.normal.background = m_button.m_style.active.background = window.m_photo02;

	  // Worked example: with decal (300, 100) and a button width of 200, the offset is (-200,
	  // -100).
	  groupOffset.x = -decal.x + m_button.m_position.width / 2.0f;
	  groupOffset.y = -decal.y;
	  
	  // The presence of a padlock texture is the lock test; locked cards are drawn as a plain
	  // texture rather than a button.
	  if(m_padLock == null || m_padLock.m_texture == null)
	  {
		if(m_button.GuiButton(Utility_Misc.UpdateDimension(m_button.m_position, groupOffset), string.Empty, m_button.m_style) && clicked == true)
		{
		  MB_PersistentData.m_instance.m_level = level;
		  MB_PersistentData.m_instance.LoadLevel(MB_PersistentData.m_instance.m_world, MB_PersistentData.m_instance.m_level);
		}
	  }
	  else
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_button.m_position, groupOffset), m_button.m_style.normal.background);
	  
	  // Resets any tint left by earlier GUI code so the cup and padlock draw untinted.
	  GUI.color = Color.white;
	  
	  if(m_padLock == null || m_padLock.m_texture == null)
	  {
		// An earned cup shows the full icon. Otherwise the grey cup shows up to three markers, for
		// finishing, time and coins.
		if(MB_PersistentData.m_instance.m_worlds[world].m_levels[level].m_cup == true)
		  GUI.DrawTexture(Utility_Misc.UpdateDimension(m_cup.m_position, groupOffset), m_cup.m_texture);
		else
		{
		  GUI.DrawTexture(Utility_Misc.UpdateDimension(m_cupOff.m_position, groupOffset), m_cupOff.m_texture);
		  
		  if(MB_PersistentData.m_instance.IsGetCupLevelFinished(world, level))
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_cups[0], groupOffset), m_cupOnItem);
		  if(MB_PersistentData.m_instance.IsGetCupLevelTime(world, level))
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_cups[1], groupOffset), m_cupOnItem);
		  if(MB_PersistentData.m_instance.IsGetCupLevelCoins(world, level, MB_PersistentData.m_instance.m_worlds[world].m_levels[level].m_stars))
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_cups[2], groupOffset), m_cupOnItem);
		}
	  }
	  else
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_padLock.m_position, groupOffset), m_padLock.m_texture);

	  // Finds the card centre so the texts can be tilted 2 degrees around it. The matching -2
	  // rotation at the end must stay paired, or the tilt would accumulate across cards.
	  rect.x = m_button.m_position.x + m_button.m_position.width / 2.0f;
	  rect.y = m_button.m_position.y + m_button.m_position.height / 2.0f;
	  rect = Utility_Misc.UpdateDimension(rect, groupOffset);
	  center.x = rect.x;
	  center.y = rect.y;
	  GUIUtility.RotateAroundPivot(2.0f, center);
	  
	  Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_level.m_position, groupOffset), m_level.m_text, window.m_menu.m_style02, false, 0, 0, new Color(0.92f, 0.31f, 0.12f), Color.black, TextAnchor.MiddleCenter, Vector3.one);
	  
	  // For example, with 3 stars and starsNb 3, the level counts as special and a coin icon
	  // replaces the time and score labels.
	  bool	special	= MB_PersistentData.m_instance.m_worlds[world].m_levels[level].m_stars >= MB_PersistentData.m_instance.m_worlds[world].m_levels[level].m_starsNb;
	  
	  if(special == false)
	  {
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_timeT.m_position, groupOffset), m_timeT.m_text, window.m_menu.m_style03, false, 0, 0, Color.black, Color.black, TextAnchor.MiddleLeft, Vector3.one);
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_scoreT.m_position, groupOffset), m_scoreT.m_text, window.m_menu.m_style03, false, 0, 0, Color.black, Color.black, TextAnchor.MiddleLeft, Vector3.one);
	  }
	  else
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_coinRect, groupOffset), m_coin);
	  
	  Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_time.m_position, groupOffset), m_time.m_text, window.m_menu.m_style03, false, 0, 0, Color.black, Color.black, TextAnchor.MiddleRight, Vector3.one);
	  Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_score.m_position, groupOffset), m_score.m_text, window.m_menu.m_style03, false, 0, 0, Color.black, Color.black, TextAnchor.MiddleRight, Vector3.one);
	  GUIUtility.RotateAroundPivot(-2.0f, center);
	}
  };
  
  /// <summary>
  /// Filled by CreateList; OnGUI draws only what is in this list.
  /// </summary>
  private List<MB_Menu_Item>		m_items					= new List<MB_Menu_Item>(0);
  
  private MB_Menu					m_menu					= null;

  private Color						m_color					= Color.white;
  public Color						m_colorBlink			= Color.white;
  
  /// <summary>
  /// While true, OnGUI disables the page's controls and Update stops swiping on every page.
  /// </summary>
  private bool						m_popupEnabled			= false;
  private float						m_angle					= 0;

  /// <summary>
  /// These static fields are shared by all instances. Only page 0 changes them in UpdateSlide,
  /// except that a tab click also sets m_scrollOffset.
  /// </summary>
  private static float				m_scrollOffset			= 0;
  private static float				m_movetimer				= 0;
  private static float				m_releaseTimer			= 0;
  private static bool				m_released				= false;
  #endregion
  
  #region FUNCTIONS
  public void Start()
  {
	// Requires a scene object named "Menu" carrying MB_Menu.
	m_menu = GameObject.Find("Menu").GetComponent<MB_Menu>();

	// Only the current world's page takes the popup request, and clearing it means the request
	// opens the popup once.
	if(m_world == MB_PersistentData.m_instance.m_world)
	{
	  m_popupEnabled = MB_PersistentData.m_instance.m_popupWorld;
	  MB_PersistentData.m_instance.m_popupWorld = false;
	}

	// Starts the shared offset at the current world index so that its page is centred.
	m_scrollOffset = MB_PersistentData.m_instance.m_world;

	// Runs once per instance at Start, so each page scales its own copy.
	m_scrollSpeed *= 7.0f;
  }
  
  /// <summary>
  /// A touch held inside the swipe area for 0.5 s or less counts as a tap. Longer contact is
  /// treated as a drag until the release timer clears m_movetimer.
  /// </summary>
  public bool ButtonClicked()
  {
	if(m_movetimer <= 0.5f)
	  return(true);
	
	return(false);
  }

  /// <summary>
  /// Rebuilds m_items from the persistent data of world m_world, one item per level.
  /// </summary>
  public void CreateList()
  {
	MB_Menu_Item				item;
	MB_PersistentData.MB_PlayerDataWorld	world	= null;
	
	world = MB_PersistentData.m_instance.m_worlds[m_world];

	m_items.Clear();

	for(int i = 0; i < world.m_levels.Length; ++i)
	{
	  // Example: a time of 75.5 s formats as "01:15:500"; a zero time shows the dash placeholder
	  // instead.
	  TimeSpan	tm = System.TimeSpan.FromSeconds(world.m_levels[i].m_time);
	  
	  item = new MB_Menu_Item();
	  item.m_button = new MB_Menu_Button(m_button);
	  item.m_cup = new MB_Menu.MB_Menu_Texture(m_cup);
	  item.m_cupOff = new MB_Menu.MB_Menu_Texture(m_cupOff);
	  item.m_cups = new Rect[m_cups.Length];
	  // Locked levels keep default rects and no marker texture, since their cards show the padlock
	  // instead.
	  if(world.m_levels[i].m_locked == false)
	  {
		for(int j = 0; j < m_cups.Length; ++j)
		{
		  item.m_cups[j] = new Rect(m_cups[j]);
		  item.m_cupOnItem = m_cupOnItem;
		}
	  }
	  item.m_coin = m_coin;
	  item.m_coinRect = new Rect(m_coinRect);
	  item.m_padLock = world.m_levels[i].m_locked == true ? m_padLock : null;
	  item.m_level = new MB_Menu.MB_Menu_Text(m_level);
	  // Shows the absolute level number counted from 1.
	  item.m_level.m_text = MB_PersistentData.m_instance.GetText(4) + " " + (MB_PersistentData.m_instance.GetAbsoluteLevel(m_world, i) + 1);
	  item.m_time = new MB_Menu.MB_Menu_Text(m_time);
	  item.m_time.m_text = "" + (world.m_levels[i].m_time == 0.0f ? "--:--:---" : tm.Minutes.ToString("d2") + ":" + tm.Seconds.ToString("d2") + ":" + tm.Milliseconds.ToString("d3"));
	  item.m_score = new MB_Menu.MB_Menu_Text(m_score);
	  item.m_score.m_text = "" + (world.m_levels[i].m_score == 0 ? "-----" : "" + world.m_levels[i].m_score);
	  item.m_timeT = new MB_Menu.MB_Menu_Text(m_timeT);
	  item.m_timeT.m_text = MB_PersistentData.m_instance.GetText(5);
	  item.m_scoreT = new MB_Menu.MB_Menu_Text(m_scoreT);
	  item.m_scoreT.m_text = MB_PersistentData.m_instance.GetText(6);

	  m_items.Add(item);
	}
  }

  /// <summary>
  /// Turns touch input into the shared scroll offset and switches the current world once the scroll
  /// settles on a new page.
  /// </summary>
  public void UpdateSlide()
  {
	bool	scroll	= false;

	// Only page 0 acts, so the shared offset moves once per frame rather than once per page.
	if(m_world != 0)
	  return;

	// After the finger lifts, m_movetimer is kept for 0.8 s, so ButtonClicked stays false just
	// after a drag.
	if(m_released == true)
	{
	  m_releaseTimer += Time.deltaTime;
	  
	  if(m_releaseTimer >= 0.8f)
	  {
		m_releaseTimer = m_movetimer = 0;
		m_released = false;
	  }
	}
	else
	  m_releaseTimer = 0;
	
	// No touch remains, but a hold was timed, so the release countdown starts.
	if(Input.touchCount == 0 && m_movetimer != 0)
	  m_released = true;
	
	// Touch y counts from the bottom of the screen while GUI rects count from the top, hence the
	// flip.
	scroll = Input.touchCount > 0 && Utility_Misc.UpdateDimension(m_touchRect).Contains(new Vector2(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y)) == true;
	if(Input.touchCount > 0 && scroll == true)
	{
	  m_movetimer += Time.deltaTime;
	  if(Input.GetTouch(0).phase == TouchPhase.Moved)
	  {
		Rect	drag;
		// Offsets range from 0 to worlds.Length - 2; for example, with 6 worlds the range is 0 to
		// 4.
		float	maxOffset	= MB_PersistentData.m_instance.m_worlds.Length - 2;
		
		drag = m_touchRect;
		drag.x = Input.GetTouch(0).deltaPosition.x;
		drag = Utility_Misc.GetDimensionInv(drag);
		  
		// Subtracting the delta makes a leftward drag increase the offset, which moves to later
		// pages.
		m_scrollOffset -= (drag.x * m_scrollSpeed);
		if(m_scrollOffset < 0.0f)
		  m_scrollOffset = 0.0f;
		if(m_scrollOffset > maxOffset)
		  m_scrollOffset = maxOffset;
	  }
	}
	else
	{
	  float	decal	= 0.0f;
	  int	world	= 0;
	  
	  // Eases toward the nearest whole page by a third of the gap each frame and snaps once within
	  // 0.1. For example, 1.6 goes to 1.733, 1.822, 1.881, then 1.921, which snaps to 2.
	  decal = Mathf.RoundToInt(m_scrollOffset);
	  scroll = false;
	  if(Mathf.Abs(decal - m_scrollOffset) > 0.1f)
		m_scrollOffset += ((decal - m_scrollOffset) * 1.0f / 3.0f);
	  else
		m_scrollOffset = decal;
	  // The flag is reused to mean "settled", so the world changes only once the offset is whole.
	  if(m_scrollOffset == decal)
		scroll = true;
	  
	  // On limite le scroll
	  if(m_scrollOffset < 0.0f)
		m_scrollOffset = 0.0f;
	  if(m_scrollOffset > (MB_PersistentData.m_instance.m_worlds.Length - 2))
		m_scrollOffset = (MB_PersistentData.m_instance.m_worlds.Length - 2);
	  
	  decal = m_scrollOffset;
	  world = (int)decal;
	  // The direction flag is world <= oldWorld, and the last argument is the number of pages
	  // moved.
	  if(MB_PersistentData.m_instance.m_world != world && scroll == true)
	  {
		int	oldWorld = MB_PersistentData.m_instance.m_world;
		
		MB_PersistentData.m_instance.m_world = world;
		m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateLevel, false, world, true, world <= oldWorld, (int)Mathf.Abs(world - oldWorld));
	  }
	}
  }
  
  public void Update()
  {
	m_angle += m_colorSpeed * Time.deltaTime;
	// Keeps m_angle within [0, 360).
	if(m_angle < 0.0f)
	  m_angle += 360;
	if(m_angle >= 360.0f)
	  m_angle -= 360.0f;
	// The colour swings between white when the sine is 1 and m_colorBlink when it is -1.
	m_color = (m_colorBlink + Color.white) / 2 + Mathf.Sin(m_angle * Mathf.PI / 180.0f) * (Color.white - m_colorBlink) / 2;
	m_color.a = 1.0f;

	// While a popup is shown on any page, swipe input is ignored.
	foreach(MB_Menu_Level level in Utility_Misc.FindObjectsOfType<MB_Menu_Level>())
	  if(level.m_popupEnabled == true)
		return;

	UpdateSlide();
  }

  /// <summary>
  /// Darkens the screen, shows the purchase choices and the movie button, and closes when Cancel is
  /// pressed.
  /// </summary>
  public void OnGUIPopup()
  {
	Rect				rect	= new Rect();

	GUI.DrawTexture(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect), m_popupTransparent);
	
	rect = new Rect(m_popupBackground.m_position);
	GUI.DrawTexture(Utility_Misc.UpdateDimension(rect), m_popupBackground.m_texture);
	GUI.DrawTexture(Utility_Misc.UpdateDimension(m_popupText01.m_position), m_popupText01.m_texture);
	GUI.DrawTexture(Utility_Misc.UpdateDimension(m_popupText02.m_position), m_popupText02.m_texture);
	
	// An empty movie URL disables the movie button and greys its text. The shared style colour is
	// restored afterwards because other draws use m_style01.
	bool	movieDisabled = MB_PersistentData.m_instance.GetEtCaetera().GetMovieURL().Length == 0;
	
	Color	color = m_menu.m_style01.normal.textColor;
	if(movieDisabled == true)
	  m_menu.m_style01.normal.textColor = Color.grey;
	
	if(m_popupButtons[2].GuiButton(Utility_Misc.UpdateDimension(m_popupButtons[2].m_position), MB_PersistentData.m_instance.GetText(94), m_popupButtons[2].m_style, movieDisabled, m_menu.m_style01, false) == true)
	  MB_PersistentData.m_instance.GetEtCaetera().PlayMovieURL(true);
	
	m_menu.m_style01.normal.textColor = color;
	
	// World 1 being locked offers purchase 0, and world 3 being locked offers purchase 2;
	// otherwise the button shows as an off texture.
	if(MB_PersistentData.m_instance.IsWorldLocked(1) == true)
	{
	  GUI.color = m_color;
	  if(m_popupButtons[0].GuiButton(Utility_Misc.UpdateDimension(m_popupButtons[0].m_position), "", m_popupButtons[0].m_style) == true)
		MB_PersistentData.m_instance.GetStoreKit().MakePaiement(0);
	  GUI.color = Color.white;
	}
	else
	  GUI.DrawTexture(Utility_Misc.UpdateDimension(m_popupButtons[0].m_position), m_popupButtonOff);
	
	if(MB_PersistentData.m_instance.IsWorldLocked(3) == true)
	{
	  GUI.color = m_color;
	  if(m_popupButtons[1].GuiButton(Utility_Misc.UpdateDimension(m_popupButtons[1].m_position), "", m_popupButtons[1].m_style) == true)
		MB_PersistentData.m_instance.GetStoreKit().MakePaiement(2);
	  GUI.color = Color.white;
	}
	else
	  GUI.DrawTexture(Utility_Misc.UpdateDimension(m_popupButtons[1].m_position), m_popupButtonOff);
	
	//CANCEL
	if(m_popupCancel.GuiButton(Utility_Misc.UpdateDimension(m_popupCancel.m_position), "", m_popupCancel.m_style) == true)
	  m_popupEnabled = false;
  }

  public void OnGUI()
  {
	GUI.depth = m_depth;

	// Controls underneath stay inert while the popup is open, or while the store reports
	// out-of-order.
	GUI.enabled = !m_popupEnabled;

	if(MB_PersistentData.m_instance.GetStoreKit().IsOutOfOrderEnable() == true)
	  GUI.enabled = false;
	
	if(m_world == 5)
	  return;

	// Only page 0 draws the shared background, so it is drawn once per frame.
	if(m_world == 0)
	  m_menu.DrawBackground();

	// Only the current world's page draws the tabs, dots, back button and popup.
	if(m_world == MB_PersistentData.m_instance.m_world)
	{
	  for(int i = 0; i < m_worlds.Length; ++i)
	  {
		if(i != m_world)
		{
		  GUI.DrawTexture(Utility_Misc.UpdateDimension(m_worlds[i].m_position), m_worldBack);
		  GUI.DrawTexture(Utility_Misc.UpdateDimension(m_worldsNumbersRect[i]), m_worldsNumbers[i * 2]);
		}
		// A tab click sets the world and the offset directly, so it jumps without the easing
		// slide.
		if(m_worlds[i].GuiButton(Utility_Misc.UpdateDimension(m_worlds[i].m_position), string.Empty, m_worlds[i].m_style) == true)
		{
		  MB_PersistentData.m_instance.m_world = i;
		  m_scrollOffset = i;
		  m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateLevel, false, i, true, i <= m_world, (int)Mathf.Abs(i - m_world));
		}
	  }
	  
	  GUI.DrawTexture(Utility_Misc.UpdateDimension(m_worlds[m_world].m_position), m_worldBackActive);
	  GUI.DrawTexture(Utility_Misc.UpdateDimension(m_worldsNumbersRect[m_world]), m_worldsNumbers[m_world * 2 + 1]);
	}

	// Example: on page 2 with offset 1.5, the group starts half a screen width to the right.
	Rect	rect = new Rect(((m_world - m_scrollOffset) * Utility_Misc.m_screenRect.width), 0, Utility_Misc.m_screenRect.width, Utility_Misc.m_screenRect.height);

	GUI.BeginGroup(Utility_Misc.UpdateDimension(rect));
	  for(int i = 0; i < m_items.Count; ++i)
		m_items[i].OnGUIDisplay(this, m_world, i, m_photos[i], MB_PersistentData.m_instance.m_player, ButtonClicked());

	  // A non-4 or locked world shows the buy button, tinted with the blink colour if locked. An
	  // unlocked world 4 shows the treasure button instead.
	  if(m_world != 4 || MB_PersistentData.m_instance.IsWorldLocked(m_world) == true)
	  {
		if(MB_PersistentData.m_instance.IsWorldLocked(m_world) == true)
		  GUI.color = m_color;
		if(m_buy.GuiButton(Utility_Misc.UpdateDimension(m_buy.m_position), string.Empty, m_buy.m_style) == true)
		  m_popupEnabled = true;
	  }
	  else
	  {
		Color	color = Color.white;

		if(MB_PersistentData.m_instance.IsSpecialLevelUnlocked(m_world) == false)
		  m_special.m_style.normal.background = m_treasure;
		else
		{
		  GUI.color = m_color;
		  m_special.m_style.normal.background = m_treasureActive;
		  color = m_menu.m_style02.normal.textColor;
		}
		// Disabled until the special level unlocks. A click unlocks world 5 and its level 0, then
		// loads them.
		if(m_special.GuiButton(Utility_Misc.UpdateDimension(m_special.m_position), string.Empty, m_special.m_style, MB_PersistentData.m_instance.IsSpecialLevelUnlocked(m_world) == false) == true)
		{
		  MB_PersistentData.m_instance.m_world = 5;
		  MB_PersistentData.m_instance.m_level = 0;
		  MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_locked = false;
		  MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_locked = false;
		  MB_PersistentData.m_instance.LoadLevel(MB_PersistentData.m_instance.m_world, MB_PersistentData.m_instance.m_level);
		}
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_treasureNb), MB_PersistentData.m_instance.GetSpecialLevelUnlocked(m_world) + "/" + MB_PersistentData.m_instance.m_worlds[m_world].m_levels.Length, m_menu.m_style01, false, 0, 0, color, Color.black, TextAnchor.MiddleCenter, Vector3.one);
	  }
	  // Resets the tint so later drawing is not coloured.
	  GUI.color = Color.white;
	GUI.EndGroup();

	if(m_world == MB_PersistentData.m_instance.m_world)
	{
	  Rect	pos = m_cursorStart;
	  
	  // Draws one dot per valid offset, matching the 0 to Length-2 range.
	  for(int i = 0; i < MB_PersistentData.m_instance.m_worlds.Length - 1; ++i)
	  {
		GUI.DrawTexture(Utility_Misc.UpdateDimension(pos), m_cursorDot);
		pos.x += (pos.width + m_cursorDelta);
	  }
	  
	  pos = m_cursorStart;
	  // The active dot moves continuously with the fractional offset.
	  pos.x += (m_scrollOffset * (pos.width + m_cursorDelta));
	  GUI.DrawTexture(Utility_Misc.UpdateDimension(pos), m_cursorDotActive);
	  
	  if(m_back.GuiButton(Utility_Misc.UpdateDimension(m_back.m_position), string.Empty, m_back.m_style) == true)
		m_menu.SetState(MB_Menu.MB_MenuState.MB_MenuStateMain, false, MB_PersistentData.m_instance.m_world, true, true, 1);
	}

	// Re-enables the GUI so the popup's own buttons respond.
	GUI.enabled = true;
	if(MB_PersistentData.m_instance.GetStoreKit().IsOutOfOrderEnable() == true)
	  GUI.enabled = false;

	if(m_world == MB_PersistentData.m_instance.m_world && m_popupEnabled == true)
	  OnGUIPopup();

	GUI.enabled = true;
  }
  #endregion
}
