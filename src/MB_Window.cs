/*
 * Base behaviour for scrollable menu lists. Touch drags inside the window move a scroll offset
 * that is clamped between 0 and the negative overflow height. After release, the remaining drag
 * speed decays and keeps scrolling. A scrollbar icon is drawn in proportion to the offset.
 * Subclasses set m_itemsNb and override the list and GUI methods.
 */
using UnityEngine;

public class MB_Window : MonoBehaviour
{
  public int m_depth;
  public Rect m_window;
  public Rect m_windowScrolling;
  public float m_deltaY;
  public float m_scrollSpeed = 1.0f;
  
  public MB_Menu.MB_Menu_Texture m_backgroundItem;
  public MB_Menu.MB_Menu_Texture m_scrollBack;
  public MB_Menu.MB_Menu_Texture m_scrollIcon;  
  
  protected MB_Menu m_menu;
  protected float m_scrollOffset;
  protected int m_itemsNb;
  protected float m_scrollAccel;
  
  private float m_movetimer;

  public virtual void Start()
  {
    m_menu = GameObject.Find("Menu").GetComponent<MB_Menu>();
    m_scrollSpeed *= 2.5f;
  }
  
  public virtual float GetItemHeight()
  {
    return m_itemsNb > 0 ? m_backgroundItem.m_position.height + m_deltaY : 0;
  }

  public virtual float GetItemsHeight()
  {
    return m_itemsNb > 0 ? (m_itemsNb * (m_backgroundItem.m_position.height + m_deltaY)) : 0;
  }
 
  public virtual float GetItemsHeightScroll()
  {
    // Example: 10 items 40 high with deltaY 5 give 450. In a 300-high window that is 300 - 450 - 5
    // = -155, so the offset ranges from -155 to 0.
    float y = GetItemsHeight();
    if(y < m_windowScrolling.height)
      y = 0;
    else 
      y = m_windowScrolling.height - y - m_deltaY;
    return y;
  }
  
  public bool ButtonClicked()
  {
    // A touch held inside the window for no more than 0.3 s counts as a tap. The timer resets only
    // when no finger is down.
    if(m_movetimer <= 0.3f)
      return true;
    return false;
  }

  public virtual void Update()
  {
    Rect r = Utility_Misc.m_screenRect;
    float y = GetItemsHeightScroll();
    
    if(Input.touchCount == 0)
      m_movetimer = 0;
    if(Input.touchCount > 0 &&
       Utility_Misc.UpdateDimension(m_window).Contains(new Vector2(Input.touches[0].position.x, Screen.height-Input.touches[0].position.y)))
    {
      m_movetimer += Time.deltaTime;
      if(Input.GetTouch(0).phase == TouchPhase.Moved)
      {
        r.y = Input.GetTouch(0).deltaPosition.y;
        r = Utility_Misc.GetDimensionInv(r);
        m_scrollAccel = r.y * m_scrollSpeed;
        
        m_scrollOffset -= m_scrollAccel;
        if(m_scrollOffset > 0)
          m_scrollOffset = 0;
        if(m_scrollOffset < y)
          m_scrollOffset = y;
      }
    }
    else
    {
      // Inertia shrinks by 0.7 each frame (10, 7, 4.9, and so on) and is zeroed below 0.01.
      m_scrollOffset -= m_scrollAccel;
      m_scrollAccel *= 0.7f;
      if(Mathf.Abs(m_scrollAccel) < 0.01f)
        m_scrollAccel = 0;
      if(m_scrollOffset > 0)
        m_scrollOffset = 0;
      if(m_scrollOffset < y)
        m_scrollOffset = y;

    }
  }
  
  public virtual void CreateList()
  {
  }
  
  public void DrawScroll()
  {
    // The scrollbar is drawn only when the items are at least as tall as the window.
    float y = GetItemsHeight() - m_windowScrolling.height;
    if(y >= 0)
    {
      GUI.DrawTexture(Utility_Misc.UpdateDimension(m_scrollBack.m_position), m_scrollBack.m_texture);
      m_scrollIcon.m_position.x = m_scrollBack.m_position.x + (m_scrollBack.m_position.width - m_scrollIcon.m_position.width)/2f;
      m_scrollIcon.m_position.y = m_scrollBack.m_position.y;
      if(y > 0)
        m_scrollIcon.m_position.y -= (((m_scrollBack.m_position.height - m_scrollIcon.m_position.height) * m_scrollOffset)/y);
      GUI.DrawTexture(Utility_Misc.UpdateDimension(m_scrollIcon.m_position), m_scrollIcon.m_texture);      
    }  
  }  
  
  public virtual void OnGUIWindowDisplay(int windowId)
  {    
  }
  
  public virtual void OnGUI()
  {  
  }
}
