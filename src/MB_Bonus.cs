/*
 * Bonus pickup that finds its "Back" child and loads its material on start, hides itself each
 * frame when its bonus is unavailable, spins the background, and counts time against m_timeMax
 * through UpdateMe.
 */
using UnityEngine;

public class MB_Bonus : MonoBehaviour 
{
	public enum MB_BonusType
	{
		MB_BonusTypeJump = 0,
		MB_BonusTypeShield = 1,
		MB_BonusTypeTime = 2,
		MB_BonusTypeMask = 3,
		MB_BonusTypePub = 4
	}
	
	public			MB_BonusType	m_type;
	public			float 		m_timeMax;
	public 			string		m_name = string.Empty;
	public 			float 		m_jumpFactor = 1.5f;
	public 			Texture2D 	m_anim01;
	public 			Texture2D 	m_anim02;
				
	private			float		m_timer;
	private			GameObject	m_background;
	
	// Use this for initialization
	public void 	Start () 
	{
		m_background = Utility_Misc.FindChildByName( transform, "Back");
		Utility_Misc.InstantiateMaterial(gameObject, renderer.material, "Bitmaps/Game/Misc/", m_name, 1, true);
	}

	public float GetTime()
	{
		return( m_timer);
	}
	
	// Update is called once per frame
	public void 	Update () 
	{
		// The Pub bonus stays shown only in the lite application while not owned; every other type
		// is hidden until owned.
		if( ( ( m_type == MB_BonusType.MB_BonusTypePub) && ( MB_PersistentData.m_instance.IsBonusOwned( m_type) || ( MB_PersistentData.m_instance.m_applicationLite == false))) ||
			( ( m_type != MB_BonusType.MB_BonusTypePub) && ( MB_PersistentData.m_instance.IsBonusOwned( m_type) == false)))
			gameObject.SetActiveRecursively( false);
		
		// Scaled by frame time so the spin speed doesn't depend on frame rate.
		m_background.transform.RotateAround( Vector3.forward,  -5.0f * Time.deltaTime);
	}

	public bool UpdateMe()
	{
		// Advances only when a caller invokes UpdateMe and never resets here, so with m_timeMax 5
		// every call from a total of 5 onward returns true.
		m_timer += Time.deltaTime;
		
		if( m_timer >= m_timeMax)
		{
			return true;
		}
		
		return false;
	}
}
