/*
 * Holds per-platform key and pass strings and a name prefix. Start and Unlock have empty bodies.
 */
using UnityEngine;

public class MB_Kiip : MonoBehaviour {

  public string m_prefixName = string.Empty;
  public string m_iPhoneAppKey = string.Empty;
  public string m_iPhoneAppPass = string.Empty;
  public string m_androidAppKey = string.Empty;
  public string m_androidAppPass = string.Empty; 
  
  public void Start()
  {
  }
  
  public void Unlock(int index)
  {
  }
}
