/*
 * Shows an intro picture and pans and zooms it through m_points. At each point it waits, then
 * glides linearly to the next point until it reaches the last one. The picture and background
 * sound depend on whether this is the first level, which character is chosen, and whether the
 * first-time sequence has ended. The start button begins a fade to black. When the fade finishes,
 * the scene loads the current level or the credits menu, once.
 */
using UnityEngine;

public class MB_FirstTime : MonoBehaviour
{  
  public enum MB_PointState { MB_PointState_Wait, MB_PointState_Go, MB_PointState_End };
  [System.Serializable]  
  public class MB_Point
  {
    public Vector2 m_position = Vector2.zero;
    public float m_zoom = 1.0f;
    public float m_timeWait = 3f;
    public float m_timeGo = 2f;
  }

  public Font m_fonts01_Small;
  public Font m_fonts01_Medium;  
  public GUIStyle m_style01;
  public int m_depth;
  public Texture2D m_fadeBackground;
  public MB_Menu.MB_Menu_Texture m_background;
  public MB_Menu_Button m_start;
  
  public MB_Point[] m_points;
  public float m_fadeSpeed;
  
  private MB_PointState m_state;
  private Vector2 m_position = Vector2.zero;
  private float m_zoom = 1.0f;
  private float m_stateTime;
  private float m_fadeAlpha = 1.0f;
  private int m_index;
  private bool m_pause;
  private bool m_end, m_fade;

  public void Start()
  {
    // Picture 0 for world 0 level 0; otherwise 1 or 3 by character while the sequence hasn't
    // ended, and 2 once it has. The chosen number is appended to "FirstTime_0".
    int picture = 0;
    
    AudioSource src = GetComponent<AudioSource>();
    
    if(MB_PersistentData.m_instance.m_world == 0 && MB_PersistentData.m_instance.m_level == 0)
      picture = 0;
    else if(!MB_PersistentData.m_instance.m_firstTimeEnd)
    {
      if(MB_PersistentData.m_instance.GetCharacter() == 0)
        picture = 1;
      else
        picture = 3;
    }
    else
      picture = 2;

    m_background.m_texture = Resources.Load("Bitmaps/Countries/FirstTime_0" + picture) as Texture2D;
    
    if(Utility_Misc.SmallScreen() == Utility_Misc.MB_ScreenSize.MB_Small)
      m_style01.font = m_fonts01_Small;
    else if(Utility_Misc.SmallScreen() == Utility_Misc.MB_ScreenSize.MB_Medium)
      m_style01.font = m_fonts01_Medium;
    
    ResetLanguage();  
    
    // m_points needs at least one entry.
    m_position = m_points[0].m_position;
    MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogExit();
    // Sound changes only outside the first level: water on a loop before the sequence ends, the
    // menu music afterward.
    if(MB_PersistentData.m_instance.m_world != 0 || MB_PersistentData.m_instance.m_level != 0)
    {
      MB_PersistentData.m_instance.StopSound();
      if(!MB_PersistentData.m_instance.m_firstTimeEnd)
      {
        src.clip = Resources.Load("Sounds/Water") as AudioClip;
        MB_PersistentData.m_instance.PlaySound(src, true);
      }
      else
        MB_PersistentData.m_instance.PlaySound("Menu", false);
    }
    // Clears input held over from the previous scene so it can't press the start button straight
    // away.
    Input.ResetInputAxes();
  }
  
  public void ResetLanguage()
  {
    string directory = string.Empty;
    string extension = string.Empty;

    string language = MB_PersistentData.m_instance.m_languages[MB_PersistentData.m_instance.m_player.m_language].m_language;
    // "_Us" shares "_En" fonts, and only "_Ru" loads from its own subfolder. The current font is
    // reloaded by name, so m_style01.font must already be set.
    if(language == "_Us")
      language = "_En";

    if(language == "_Ru")
      directory = "Languages/_Ru/";

    m_style01.font = Resources.Load("Fonts/" + directory + m_style01.font.name + extension) as Font;
    Resources.UnloadUnusedAssets();
  }  
  
  public void SetState(MB_PointState state)
  {
    m_state = state;
    m_stateTime = 0;    
  }
  
  public void Update()
  {
    if(m_index < m_points.Length)
    {
      if(!m_pause)
        m_stateTime += Time.deltaTime;

      switch(m_state)
      {
        case MB_PointState.MB_PointState_Wait:
          m_position = m_points[m_index].m_position;
          m_zoom = m_points[m_index].m_zoom;
          if(m_stateTime >= m_points[m_index].m_timeWait)
          {
            // Glides only while a next point exists, so m_index + 1 stays in range during Go and
            // the last point ends in End.
            if(m_index < m_points.Length - 1)
              SetState(MB_PointState.MB_PointState_Go);
            else
              SetState(MB_PointState.MB_PointState_End);
          }
          break;
				
			  case MB_PointState.MB_PointState_Go:
			    // Example: m_timeGo 2 with 1.5 s elapsed gives 0.75, three quarters of the way to
			    // the next point. Min holds it at 1 on the final frame.
			    float progress = Mathf.Min(m_stateTime, m_points[m_index].m_timeGo) / m_points[m_index].m_timeGo;
          m_position = m_points[m_index].m_position + (m_points[m_index+1].m_position - m_points[m_index].m_position) * progress;
			    m_zoom = m_points[m_index].m_zoom + (m_points[m_index+1].m_zoom - m_points[m_index].m_zoom) * progress;
          if(m_stateTime >= m_points[m_index].m_timeGo)
          {
            m_index++;
            SetState(MB_PointState.MB_PointState_Wait);
          }
          break;
				
			  case MB_PointState.MB_PointState_End:
          break;				
      }
    }

    if(m_fade)
    {
      m_fadeAlpha -= m_fadeSpeed * Time.deltaTime;
      // m_end makes the level load happen only once, even though Update keeps running after alpha
      // reaches 0.
      if(m_fadeAlpha <= 0)
      {
        m_fadeAlpha = 0;
        if(!m_end)
        {
          if(!MB_PersistentData.m_instance.m_firstTimeEnd)
            MB_PersistentData.m_instance.LoadLevel(MB_PersistentData.m_instance.m_world, MB_PersistentData.m_instance.m_level);
          else
          {
            MB_PersistentData.m_instance.m_menuState = MB_Menu.MB_MenuState.MB_MenuStateCredits;
            MB_PersistentData.m_instance.LoadLevel("Menus", true);
          }
        }
        m_end = true;
      }
  	}
  }
  
  public void OnGUI()
  {
    GUI.depth = -1;
    Rect r = new Rect(m_position.x, m_position.y, m_background.m_position.width * m_zoom, m_background.m_position.height * m_zoom);
    GUI.DrawTexture(Utility_Misc.UpdateDimension(r), m_background.m_texture);
    
  	// The overlay darkens as m_fadeAlpha falls, and the start button is hidden while fading.
  	if(m_fade)
  	{
	    GUI.color = new Color(0,0,0, 1-m_fadeAlpha);
	    GUI.DrawTexture(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect), m_fadeBackground);
	  }
  	else if(m_start.GuiButton(Utility_Misc.UpdateDimension(m_start.m_position), string.Empty, m_start.m_style, false, m_style01))
  	{
  	  m_fade = true;
    }
    GUI.color = Color.white;
  }
}
