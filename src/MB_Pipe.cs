using UnityEngine;

/// <summary>
/// Pipe.
/// </summary>
public class MB_Pipe : MonoBehaviour 
{
	public MB_Wall.MB_WallType m_type = MB_Wall.MB_WallType.MB_WallTypeStandard;
	
	/// <summary>
	/// Start use for initializations.
	/// </summary>
	public void Start()
	{
		// Magic and Steam have no case, so they leave the name empty.
		string name = string.Empty;
		switch(m_type)
		{
		case MB_Wall.MB_WallType.MB_WallTypeStandard:
			name = "Standard";
			break;
			
		case MB_Wall.MB_WallType.MB_WallTypeSliding:
			name = "Sliding";
			break;
			
		case MB_Wall.MB_WallType.MB_WallTypeStuck:
			name = "Stuck";
			break;
		}
		// The last two characters of this object's name must be digits; they pick the texture
		// variant, so "Pipe_07" gives 7. A shorter or non-numeric name throws here.
		Utility_Misc.InstantiateMaterial(gameObject, renderer.material, "Bitmaps/Walls/", "Pipe_" + name, int.Parse(this.name.Substring(this.name.Length - 2)), true);
	}
}
