/*
 * Measures frames per second over windows of at least two seconds of real time and draws the
 * latest value as a green label.
 */
using UnityEngine;

public class MB_FPSCounter : MonoBehaviour
{
  public int m_depth;
  public Vector2 m_position = Vector2.zero;

  protected float m_FPSlastInterval;
  protected float m_FPS;
  protected int m_FPSframes;
  protected float m_FPSServer;
  
  public const float m_FPSupdateInterval = 2f; // Time between FPs calculations

  public void Start()
  {
    m_FPSlastInterval = Time.realtimeSinceStartup;
    m_FPSframes = 0;
  }
   
  public float GetFPS()
  {
    return m_FPS;
  }
  
  public void Update()
  {
    float time = Time.realtimeSinceStartup;
    m_FPSframes++;
    // Real time is used so time scaling doesn't skew the count. Example: 130 frames over 2.1 s
    // gives 61.9, drawn as "FPS:61".
    if(time > m_FPSlastInterval + MB_FPSCounter.m_FPSupdateInterval) 
    {
      m_FPS = m_FPSframes / (time - m_FPSlastInterval);
      m_FPSframes = 0;
      m_FPSlastInterval = time;
    }
  }
  
  public void OnGUI()
  {
    GUI.depth = m_depth;
    Rect r = new Rect(m_position.x, m_position.y, 200, 200);
    GUI.color = Color.green;
    GUI.Label(Utility_Misc.UpdateDimension(r), "FPS:" + (int)m_FPS);  
  }
}
