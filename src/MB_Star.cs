using UnityEngine;

/// <summary>
/// Star.
/// </summary>
public class MB_Star : MonoBehaviour 
{
}
