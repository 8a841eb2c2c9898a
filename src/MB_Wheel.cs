using UnityEngine;

/// <summary>
/// Wheel.
/// </summary>
public class MB_Wheel : MonoBehaviour 
{
	/// <summary>
	/// Wheel type.
	/// </summary>
	public enum MB_WheelType
	{
		MB_WheelTypeStandard,
		MB_WheelTypeSteamClassic,
		MB_WheelTypeSteamSpinning,
		MB_WheelTypeSteamFire
	}
	
	public MB_WheelType m_type = MB_WheelType.MB_WheelTypeStandard;
	public int m_size;						// index in m_wheelSpeedBySize and m_wheelLifeBySize
	public float m_fireStart;				// burning arc of a fire wheel, in degrees clockwise from the main's up
	public float m_fireArc;
	
	[HideInInspector]
	public int m_beurkIndex = -1;			// valve of an inverted level: the gate pair it opens
	
	private MB_Game m_game;
	private GameObject m_main;
	private float m_timer;					// time the character has been held
	
	/// <summary>
	/// Awake: the main part is the child named "Main".
	/// </summary>
	public void Awake()
	{
		m_main = Utility_Misc.FindChildByName(transform, "Main");
	}
	
	/// <summary>
	/// Start use for initializations.
	/// </summary>
	public void Start()
	{
		m_game = FindObjectOfType(typeof(MB_Game)) as MB_Game;
	}
	
	/// <summary>
	/// Gets the main part: its position is the centre, its up the reference of the character's angle.
	/// </summary>
	public GameObject GetMain()
	{
		return m_main;
	}
	
	/// <summary>
	/// Gets the radius before scale: half the main part's width.
	/// </summary>
	public float GetRadius()
	{
		return m_main.transform.localScale.x * 0.5f;
	}
	
	/// <summary>
	/// Can the wheel take or keep the character.
	/// </summary>
	public bool CanFix()
	{
		// Steam wheels hold the character for their size's life (m_wheelLifeBySize, in seconds),
		// then refuse it until it has left the wheel's trigger (OnTriggerExit).
		return m_type == MB_WheelType.MB_WheelTypeStandard || m_timer < MB_PersistentData.m_instance.m_wheelLifeBySize[m_size];
	}
	
	/// <summary>
	/// Every wheel here is a circle.
	/// </summary>
	public bool CanJump()
	{
		return true;
	}
	
	/// <summary>
	/// Is the character accepted at this angle.
	/// </summary>
	public bool IsAcceptedOnWheel(float angle)
	{
		// Only the burning arc of a fire wheel refuses, from m_fireStart over m_fireArc degrees.
		if(m_type != MB_WheelType.MB_WheelTypeSteamFire)
		{
			return true;
		}
		
		float delta = (angle - m_fireStart) % 360.0f;
		if(delta < 0.0f)
		{
			delta += 360.0f;
		}
		return delta >= m_fireArc;
	}
	
	// Update is called once per frame
	public void Update()
	{
		if(m_game.IsPlaying() == true)
		{
			// The main part turns at the size's speed (m_wheelSpeedBySize, in degrees per second).
			m_main.transform.localRotation *= Quaternion.AngleAxis(MB_PersistentData.m_instance.m_wheelSpeedBySize[m_size] * Time.deltaTime, Vector3.forward);
			
			MB_Character character = m_game.GetCharacter();
			if(character.GetWheel() == this && character.GetState() == MB_Character.MB_CharacterState.MB_CharacterStateOnWheel)
			{
				m_timer += Time.deltaTime;
				
				// A valve opens its gate pair (m_beurkOks) and lets the water down to its height.
				if(m_beurkIndex >= 0 && m_game.m_beurkOks[m_beurkIndex] == false)
				{
					m_game.m_beurkOks[m_beurkIndex] = true;
					m_game.GetWater().SetLevelInverted(transform.position.y);
				}
			}
		}
	}
	
	/// <summary>
	/// The character has left the wheel: it can be held again.
	/// </summary>
	public void OnTriggerExit(Collider other)
	{
		if(other.gameObject.GetComponent<MB_Character>() != null)
		{
			m_timer = 0.0f;
		}
	}
}
