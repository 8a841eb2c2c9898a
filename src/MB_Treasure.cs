using UnityEngine;

/// <summary>
/// Treasure.
/// </summary>
public class MB_Treasure : MonoBehaviour 
{
	/// <summary>
	/// Start use for initializations.
	/// </summary>
	public void Start()
	{
		// The treasure for the current world and level is hidden once it has been found.
		if(MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_treasureFound == true)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
