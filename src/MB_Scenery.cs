/*
 * Sends one scenery sprite at a time across the screen. While idle, Update counts time only when
 * the character is at or above y -2000. After m_timeDelta seconds it picks a random texture and
 * side, places the object just off-screen with GetStartPosition, then moves it at m_speed until it
 * has fully left the far side, which restarts the idle timer.
 */
using UnityEngine;

/// <summary>
/// Scenery.
/// </summary>
public class MB_Scenery : MonoBehaviour 
{
	public Texture2D[] m_textures;
	public float m_timeDelta;
	public float m_speed;
	private MB_Game m_game;
	
	private bool m_enable = false;
	private int m_way = 0;
	private int m_index = 0;
	private float m_timer = 0.0f;
	
	/// <summary>
	/// Start use for initializations.
	/// </summary>
	public void Start()
	{
		m_game = FindObjectOfType(typeof(MB_Game)) as MB_Game;
	}
	
	/// <summary>
	/// Gets the start position.
	/// </summary>
	public Vector3 GetStartPosition()
	{
		Vector3 position = transform.position;
		if(m_way == 0)
		{
			// Way 0 starts on the left and moves right: with a 960-wide screen and a 200-pixel
			// texture, x is -(960+200)/2 = -580, half a texture past the edge.
			position.x = -(Utility_Misc.m_screenRect.width + m_textures[m_index].width) / 2;
		}
		else
		{
			position.x = (Utility_Misc.m_screenRect.width + m_textures[m_index].width) / 2;
		}
		// Height is taken from the character only at launch; the sprite then keeps that y while it
		// crosses.
		position.y = m_game.GetCharacter().transform.position.y + Utility_Misc.m_screenRect.height / 2;
		return position;
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	public void Update()
	{
		if(m_enable == false)
		{
			if(m_game.GetCharacter().transform.position.y >= -2000.0f)
			{
				m_timer += Time.deltaTime;
				if(m_timer >= m_timeDelta)
				{
					m_index = UnityEngine.Random.Range(0, m_textures.Length);
					m_enable = true;
					
					// Sizes the quad to the texture's pixel size, one world unit per pixel.
					transform.localScale = new Vector3(m_textures[m_index].width, m_textures[m_index].height, 1);
					
					// way
					m_way = UnityEngine.Random.Range(0, 2);
					transform.position = GetStartPosition();
					transform.localRotation = Quaternion.Euler(0, (m_way == 0 ? 180 : 0), 0);
					
					renderer.material.SetTexture("_MainTex", m_textures[m_index]);
					renderer.material.SetTextureScale("_MainTex", Vector2.one);
				}
			}
		}
		else
		{
			Vector3 position;
			if(m_way == 0)
			{
				position = transform.position;
				position.x += m_speed * Time.deltaTime;
				// The end bound lies a full texture width past the edge, e.g. 480+200 = 680
				// against a start of -580, so the sprite is fully gone before the pass ends.
				if(position.x > Utility_Misc.m_screenRect.width / 2 + m_textures[m_index].width)
				{
					m_enable = false;
					m_timer = 0.0f;
				}
			}
			else
			{
				position = transform.position;
				position.x -= m_speed * Time.deltaTime;
				if(position.x < -Utility_Misc.m_screenRect.width / 2 - m_textures[m_index].width)
				{
					m_enable = false;
					m_timer = 0.0f;
				}
			}
			transform.position = position;
		}
	}
}
