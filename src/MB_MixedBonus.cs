using UnityEngine;

/// <summary>
/// Mixed bonus-specific behaviour.
/// </summary>
public class MB_MixedBonus : MonoBehaviour 
{
	/// <summary>
	/// Start use for initializations.
	/// </summary>
	public void Start()
	{
		if(MB_PersistentData.m_instance.GetMixedBonus() == true)
		{
			// Once the mixed bonus is collected, the whole object and its children are switched
			// off for this scene.
			gameObject.SetActiveRecursively(false);
		}
	}
}
