/*
 * Runs two-phase timed transitions that take 2 × m_fadeTimerMax in total. A color fade ramps a
 * full-screen texture's alpha from 0 to 1 and back; a move fade slides a horizontal position that
 * wraps around the screen width. Both kinds blend from the start world color to the end world
 * color. Callers start a transition with SetState and poll GetHalfWay, GetPercent, GetX and
 * GetColor during it. At the end the final position, color and target index are committed and the
 * fade disables itself.
 */
using UnityEngine;

public class MB_Fade : MonoBehaviour
{
  public enum MB_FadeType { MB_FadeColor, MB_FadeMove };
  
  public int m_depth = -1;
  public float m_fadeTimerMax = 0.5f;
  public Color m_fadeColor = Color.white;
  public Texture2D m_fadeBackground;
  public float m_fadeMoveDeltaX = 160f;

  private int m_factor = 1;
  private MB_FadeType m_type;
  private Color m_colorStart = Color.white;
  private Color m_colorEnd = Color.white;
  private Color m_color = Color.white;
  private float m_fadeAlpha;
  private float m_fadeTimer;
  private bool m_fadeEnabled;
  private bool m_fadeWayHalfWay;
  private float m_dX;
  private float m_X;
  private float m_startX;
  private bool m_way;
  private int m_from, m_to;
  
  public void Start()
  {
    m_colorStart = m_colorEnd = MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_color;
  }
  
  public bool GetState()
  {
    return m_fadeEnabled;
  }
  
  public void SetState(MB_FadeType type, bool enable, Color color, float timerMax, float timerStart = 0, bool way = false, int factor = 1, int to = -1)
  {
    // Enable requests are ignored while a fade is running; disabling always applies.
    if(!enable || !m_fadeEnabled)
    {
      m_type = type;
      m_way = way;
      m_fadeEnabled = enable;
      m_fadeTimer = timerStart;
      m_fadeTimerMax = timerMax;
      m_fadeWayHalfWay = false;
      m_factor = factor;
      if(type == MB_FadeType.MB_FadeColor)
        m_fadeColor = color;
      else
        m_colorEnd = MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_color;
      m_to = to;
    }
  }

  public float GetPercent()
  {
    return m_fadeTimer / (m_fadeTimerMax * 2f);
  }

  public bool GetWay()
  {
    if(m_fadeTimer < m_fadeTimerMax)
      return true;
    return false;
  }

  public bool GetHalfWay()
  {
    return m_fadeWayHalfWay;
  }
  
  public Color GetColor()
  {
    return m_color;
  }  
  
  public float GetX()
  {
    return m_X;
  }
  
  public int GetFrom()
  {
    return m_from;
  }
  
  public int GetTo()
  {
    return m_to;
  }
  
  public void Update()
  {
    if(m_fadeEnabled)
    {
      // The halfway flag is true only on the single frame where the timer crosses m_fadeTimerMax.
      if(m_fadeTimer < m_fadeTimerMax && m_fadeTimer + Time.deltaTime >= m_fadeTimerMax)
        m_fadeWayHalfWay = true;
      else
        m_fadeWayHalfWay = false;
      m_fadeTimer += Time.deltaTime;
      if(m_type == MB_FadeType.MB_FadeColor)
      {
        // Example with m_fadeTimerMax 0.5: the timer at 0.25 gives alpha 0.5, at 0.75 gives 0.5
        // again, and at 1.0 gives 0.
        if(m_fadeTimer <= m_fadeTimerMax)
          m_fadeAlpha = 0.0f + 1.0f * m_fadeTimer / m_fadeTimerMax;
        else
          m_fadeAlpha = Mathf.Clamp01(1.0f - 1.0f * (m_fadeTimer - m_fadeTimerMax) / m_fadeTimerMax);    
      }
      else
        m_dX = m_fadeMoveDeltaX * m_factor * m_fadeTimer / (m_fadeTimerMax * 2f) * (m_way ? 1 : -1);
      m_X = m_startX + m_dX;        
      // Wraps the position into the open range between minus and plus one screen width.
      while(m_X <= -Utility_Misc.m_screenRect.width)
        m_X += Utility_Misc.m_screenRect.width;
      while(m_X >= Utility_Misc.m_screenRect.width)
        m_X -= Utility_Misc.m_screenRect.width;
      m_color = m_colorStart + (m_colorEnd - m_colorStart) * m_fadeTimer / (m_fadeTimerMax * 2f);

      // Commits the end state as the new start for the next fade, then disables.
      if(m_fadeTimer >= m_fadeTimerMax * 2.0f)
      {
        m_startX = m_X;
        m_dX = 0;
        m_color = m_colorEnd;
        m_colorStart = m_color;
        m_from = m_to;
        m_fadeAlpha = 0;
        SetState(m_type, false, Color.black, 0f);
      }
    }
  }
 
  public void OnGUI()
  {
    if(m_fadeAlpha != 0)
    {
      GUI.depth = m_depth;
      GUI.color = new Color(m_fadeColor.r, m_fadeColor.g, m_fadeColor.b, m_fadeAlpha); 
      GUI.DrawTexture(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect), m_fadeBackground);
      GUI.color = Color.white;
    }
  }
}
