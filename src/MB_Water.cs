/*
 * Moves a water object up the level and pulses its smoke children. After m_timerWait seconds of
 * play with no time bonus active, the water rises at a speed that ramps from m_speedStart toward
 * m_speedEnd over m_timerAccel seconds. On inverted levels it holds still until SetLevelInverted
 * sends it down to a given height. Each smoke child keeps growing and shrinking between two scale
 * factors whether or not the game is playing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Water.
/// </summary>
public class MB_Water : MonoBehaviour 
{
	[System.Serializable]
	public class MB_Smoke
	{
		public float m_minScale;
		public float m_maxScale;
		public float m_timeMax;
		/// <summary>
		/// Runtime state, set by Start and Update rather than in the inspector.
		/// </summary>
		[HideInInspector]
		public float m_timer;
		[HideInInspector]
		public bool m_way;
		[HideInInspector]
		public Vector3 m_scale = Vector3.zero;
	}
	
	public int m_speedStart;
	public int m_speedEnd;
	public int m_timerAccel;
	public int m_timerWait;
	public MB_Smoke[] m_smokesAnim;
	private MB_Game m_game;
	
	public int m_slowY = 400;
	private float m_speed;
	private float m_timerSpeed;
	
	private float m_timer = 0.0f;
	
	private List<GameObject> m_smokes;
	
	private bool m_levelInvertedGo = false;
	private float m_levelInvertedY = 0.0f;
	
	/// <summary>
	/// Start use for initializations.
	/// </summary>
	public void Start()
	{
		m_game = FindObjectOfType(typeof(MB_Game)) as MB_Game;
		// Smoke children sorted by name pair with m_smokesAnim entries by index, so there must be
		// at least as many children as entries.
		m_smokes = Utility_Misc.FindChildrenByName(transform, "Smoke_");
		m_smokes.Sort(delegate(GameObject p1, GameObject p2) { return p1.name.CompareTo(p2.name); } );
		for(int i = 0; i < m_smokesAnim.Length; i++)
		{
			m_smokesAnim[i].m_scale = m_smokes[i].transform.localScale;
			// A random starting timer spreads the smokes over different points of their pulse.
			m_smokesAnim[i].m_timer = Random.Range(0.0f, m_smokesAnim[i].m_timeMax);
		}
	}
	
	/// <summary>
	/// Gets the position.
	/// </summary>
	public Vector3 GetPosition()
	{
		Vector3 startPosition = transform.position;
		startPosition.y += 100.0f;
		return startPosition;
	}
	
	/// <summary>
	/// Sets the level inverted.
	/// </summary>
	public void SetLevelInverted(float y)
	{
		m_levelInvertedGo = true;
		m_levelInvertedY = y;
	}
	
	// Update is called once per frame
	public void Update()
	{
		float endingSpeed = m_speedEnd;
		
		// standard speed, because of time bonus
		if(m_game.IsPlaying() == true && m_game.GetCharacter().IsBonusActive(MB_Bonus.MB_BonusType.MB_BonusTypeTime) < 0)
		{
			// global timer
			m_timer += Time.deltaTime;
			
			if(m_timer >= m_timerWait)
			{
				// When the character is no more than m_slowY above the water, the target speed
				// drops to the midpoint: start 20 and end 60 give 40.
				if(m_game.GetCharacter().transform.position.y - transform.position.y <= m_slowY)
				{
					endingSpeed = (m_speedStart + m_speedEnd) / 2;
				}
				
				// increase sped
				m_timerSpeed += Time.deltaTime;
				// On an inverted level the water does not rise; after SetLevelInverted it descends
				// at m_speedEnd until it is below the given y, then holds still again.
				if(MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_levelInverted == true)
				{
					if(m_levelInvertedGo == false)
					{
						m_speed = 0.0f;
					}
					else
					{
						m_speed = -m_speedEnd;
					}
				}
				else
				{
					// Linear ramp: with start 20, end 60 and 10 seconds of acceleration, after 5
					// seconds the speed is 20 + 40 × 5 / 10 = 40.
					m_speed = Mathf.Clamp(m_speedStart + (endingSpeed - m_speedStart) * m_timerSpeed / m_timerAccel, m_speedStart, endingSpeed);
				}
				
				// up
				Vector3 position = transform.position;
				position.y += m_speed * Time.deltaTime;
				transform.position = position;
				
				if(m_levelInvertedGo == true)
				{
					if(transform.position.y < m_levelInvertedY)
					{
						m_levelInvertedGo = false;
					}
				}
			}
		}
		
		// smokes
		for(int i = 0; i < m_smokesAnim.Length; i++)
		{
			m_smokesAnim[i].m_timer += Time.deltaTime;
			// The growing phase goes from min to max over m_timeMax seconds and the shrinking
			// phase back again, then the phases swap and the timer resets; the factor multiplies
			// the scale captured in Start.
			if(m_smokesAnim[i].m_way == true)
			{
				float newScale = Mathf.Clamp(m_smokesAnim[i].m_minScale + (m_smokesAnim[i].m_timer) * (m_smokesAnim[i].m_maxScale - m_smokesAnim[i].m_minScale ) / m_smokesAnim[i].m_timeMax, m_smokesAnim[i].m_minScale, m_smokesAnim[i].m_maxScale);
				m_smokes[i].transform.localScale = newScale * m_smokesAnim[i].m_scale;
				if(m_smokesAnim[i].m_timer >= m_smokesAnim[i].m_timeMax)
				{
					m_smokesAnim[i].m_way = false;
					m_smokesAnim[i].m_timer = 0.0f;
				}
			}
			else
			{
				float newScale = Mathf.Clamp(m_smokesAnim[i].m_minScale + (m_smokesAnim[i].m_timeMax - m_smokesAnim[i].m_timer) * (m_smokesAnim[i].m_maxScale - m_smokesAnim[i].m_minScale ) / m_smokesAnim[i].m_timeMax, m_smokesAnim[i].m_minScale, m_smokesAnim[i].m_maxScale);
				m_smokes[i].transform.localScale = newScale * m_smokesAnim[i].m_scale;
				if(m_smokesAnim[i].m_timer >= m_smokesAnim[i].m_timeMax)
				{
					m_smokesAnim[i].m_way = true;
					m_smokesAnim[i].m_timer = 0.0f;
				}
			}
		}
	}
}
