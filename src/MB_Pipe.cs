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
		// Magic and Steam have no case, so they leave the type name empty.
		string typeName = string.Empty;
		switch(m_type)
		{
		case MB_Wall.MB_WallType.MB_WallTypeStandard:
			typeName = "Standard";
			break;
			
		case MB_Wall.MB_WallType.MB_WallTypeSliding:
			typeName = "Sliding";
			break;
			
		case MB_Wall.MB_WallType.MB_WallTypeStuck:
			typeName = "Stuck";
			break;
		}
		// The last two characters of this object's name must be digits; they pick the texture
		// variant, so "Pipe_07" gives 7. A shorter or non-numeric name throws here.
		Utility_Misc.InstantiateMaterial(gameObject, renderer.material, "Bitmaps/Walls/", "Pipe_" + typeName, int.Parse(this.name.Substring(this.name.Length - 2)), true);
	}
}
