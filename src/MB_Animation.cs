/*
 * Animates a sprite-sheet texture on this object's material. Each frame it picks a cell index,
 * either from elapsed time or from a fixed frame, and sets the main texture's offset and scale to
 * show that cell. The random start time keeps separate instances out of step.
 */
using UnityEngine;

public class MB_Animation : MonoBehaviour
{
  public int m_tileX = 16;
  public int m_tileY = 1;
  public float m_fps = 10;
  public Vector2 m_deltaCorrection = Vector2.zero;
  public int m_fixedFrame = -1;
  
  private float m_start;
  
  public void Start()
  {
    m_start = Random.Range(0f, 100000f);
  }

  public float GetLoopTime()
  {
    return (m_tileX * m_tileY) / m_fps;
  }
  
  public void LateUpdate()
  {
    int index;
    if(m_fixedFrame >= 0)
      index = m_fixedFrame;
    else
      index = (int)((Time.time + m_start) * m_fps) % (m_tileX * m_tileY);
    Vector2 size = new Vector2(1f/m_tileX, 1f/m_tileY);
    int uIndex = index % m_tileX;
    int vIndex = index / m_tileX;
    // V runs upward, so row 0 sits at the top of the sheet. For cell 2 of a 16x1 sheet, offset x =
    // 2/16 = 0.125 and y = 1 - 1 - 0 = 0.
    Vector2 offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);
    offset += m_deltaCorrection;
    size -= m_deltaCorrection;
    renderer.material.SetTextureOffset("_MainTex", offset);
    renderer.material.SetTextureScale("_MainTex", size);
  }
}
