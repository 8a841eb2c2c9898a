/*
 * Sets up and runs one wall block. Start builds its material from Bitmaps/Walls and m_name, tiles
 * the texture on the axes marked to repeat, sizes and textures the "Side_" border children, turns
 * the "Position_" children into a movement path and deletes the "X_" children. While the game is
 * playing, Update moves the wall along that path through UpdatePosition and, for steam walls,
 * cycles the collider, animation frame and particles on timers. LateUpdate then puts the path
 * markers back, since as children they would otherwise travel with the wall. Sliding walls also
 * notify the character when it stops touching them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Wall.
/// </summary>
public class MB_Wall : MonoBehaviour 
{
	/// <summary>
	/// Wall type.
	/// </summary>
	public enum MB_WallType
	{
		MB_WallTypeStandard,
		MB_WallTypeSliding,
		MB_WallTypeStuck,
		MB_WallTypeMagic,
		MB_WallTypeSteam
	}
	
	/// <summary>
	/// Move when wall is down.
	/// </summary>
	public enum MB_WallMove
	{
		MB_WallMoveLoopBack,
		MB_WallMoveLoopContinue
	}
	
	/// <summary>
	/// Base texture name; the side pieces append "_Right" and "_Up" to it.
	/// </summary>
	public string m_name = string.Empty;
	public MB_WallType m_type = MB_WallType.MB_WallTypeStandard;

	/// <summary>
	/// Replaced in Start by the "Position_" children, or set to null when there are none, which
	/// turns movement off.
	/// </summary>
	public List<GameObject> m_positions;
	public int m_translationSpeed;
	public MB_WallMove m_movingLoop;
	
	public bool m_repeatX;
	public bool m_repeatY;
	
	// Steam wall
	public int m_timerEnabled = 10;
	public int m_timerDisabled = 5;
	public float m_colliderSpeed = 1.0f;
	public float m_colliderSizeMax = 1.0f;
	private bool m_enabled = true;
	
	private MB_Game m_game;
	/// <summary>
	/// True walks toward higher path indexes; false walks back toward index 0 and is only used by
	/// LoopBack.
	/// </summary>
	private bool m_way = true;
	private int m_wayIndex;
	
	private float m_timer;
	
	private Vector3 m_force;
	
	private ParticleEmitter m_particle;
	
	/// <summary>
	/// World positions of the path markers, captured once in Start; movement and LateUpdate read
	/// these rather than the markers' live transforms.
	/// </summary>
	private List<Vector3> m_positionsFixed = new List<Vector3>();
	
	/// <summary>
	/// Start use for initializations.
	/// </summary>
	public void Start()
	{
		List<GameObject> children;
		int i, j;
		
		float ratioY = 1;
		float ratioX = 1;
		bool fromResources = true;
				
		Utility_Misc.InstantiateMaterial(gameObject, renderer.material, "Bitmaps/Walls/", m_name, 1, fromResources);
		
		// create texture and apply to the surface
		if(m_repeatX == false && m_repeatY == true)
		{
			// With only Y repeating, ratioX divides the Y tiling so the texture keeps its aspect
			// ratio, and X-only repeat works the same way. E.g. a 400x100 wall with a 100x50
			// texture repeating on X: ratioY = 100/50 = 2, so the X tiling is 400/100/2 = 2. With
			// both or neither axis repeating, both ratios stay 1.
			ratioX = transform.localScale.x / renderer.material.GetTexture("_MainTex").width;
		}
		if(m_repeatY == false && m_repeatX == true)
		{
			ratioY = transform.localScale.y / renderer.material.GetTexture("_MainTex").height;
		}
		renderer.material.SetTextureScale("_MainTex", new Vector2(m_repeatX ? transform.localScale.x / renderer.material.GetTexture("_MainTex").width / ratioY : 1, m_repeatY ? transform.localScale.y / renderer.material.GetTexture("_MainTex").height / ratioX : 1));
		
		// create sub walls
		children = Utility_Misc.FindChildrenByName(transform, "Side_");
		for(i = 0; i < children.Count; i++)
		{
			// create texture and apply to the children
			float surfaceCoeffX = renderer.material.mainTexture.width / (2.0f * transform.localScale.x);
			float surfaceCoeffY = renderer.material.mainTexture.height / (3.0f * transform.localScale.y);
			// Only the first match counts, tested in the order Left, Right, Up, Down.
			if(children[i].name.IndexOf("Left") >= 0)
			{
				Utility_Misc.InstantiateMaterial(children[i], children[i].renderer.material, "Bitmaps/Walls/", m_name + "_Right", 1, fromResources);
				children[i].transform.localPosition = new Vector3(-0.5f - 0.5f * surfaceCoeffX, 0, 0);
				children[i].transform.localScale = new Vector3(surfaceCoeffX, 1, 1);
				children[i].renderer.material.SetTextureScale("_MainTex", new Vector2(1, renderer.material.GetTextureScale("_MainTex").y));
			}
			else if(children[i].name.IndexOf("Right") >= 0)
			{
				Utility_Misc.InstantiateMaterial(children[i], children[i].renderer.material, "Bitmaps/Walls/", m_name + "_Right", 1, fromResources);
				children[i].transform.localPosition = new Vector3(0.5f + 0.5f * surfaceCoeffX - 0.05f, 0, 0);
				children[i].transform.localScale = new Vector3(surfaceCoeffX, 1, 1);
				// Right reuses the "_Right" texture mirrored by a -1 scale, and sits 0.05 further
				// in than the left piece sits out.
				children[i].renderer.material.SetTextureScale("_MainTex", new Vector2(-1, renderer.material.GetTextureScale("_MainTex").y));
			}
			else if(children[i].name.IndexOf("Up") >= 0)
			{
				Utility_Misc.InstantiateMaterial(children[i], children[i].renderer.material, "Bitmaps/Walls/", m_name + "_Up", 1, fromResources);
				children[i].transform.localPosition = new Vector3(0, 0.5f + 0.5f * surfaceCoeffY, 0);
				children[i].transform.localScale = new Vector3(1, surfaceCoeffY, 1);
				children[i].renderer.material.SetTextureScale("_MainTex", new Vector2(renderer.material.GetTextureScale("_MainTex").x, 1));
			}
			else if(children[i].name.IndexOf("Down") >= 0)
			{
				Utility_Misc.InstantiateMaterial(children[i], children[i].renderer.material, "Bitmaps/Walls/", m_name + "_Up", 1, fromResources);
				children[i].transform.localPosition = new Vector3(0, -0.5f - 0.5f * surfaceCoeffY, 0);
				children[i].transform.localScale = new Vector3(1, surfaceCoeffY, 1);
				// Down mirrors the "_Up" texture vertically; both edges keep the wall's own tiling
				// along their length.
				children[i].renderer.material.SetTextureScale("_MainTex", new Vector2(renderer.material.GetTextureScale("_MainTex").x, -1));
			}
		}
		
		// get particle for steam wall
		m_particle = GetComponentInChildren<ParticleEmitter>();
		if(m_particle != null)
		{
			// Steam emission starts off; Update turns it on during the active phase.
			m_particle.emit = false;
		}
		
		// get game
		m_game = FindObjectOfType(typeof(MB_Game)) as MB_Game;
			
		// move this object
		m_positions = Utility_Misc.FindChildrenByName(transform, "Position_");
		if(m_positions != null && m_positions.Count > 0)
		{
			// Sorting by name sets the path order; plain string comparison puts "Position_10"
			// before "Position_2".
			m_positions.Sort(delegate(GameObject p1, GameObject p2) { return p1.name.CompareTo(p2.name); } );
			for(i = 0; i < m_positions.Count; i++)
			{
				m_positionsFixed.Add(m_positions[i].transform.position);
			}
			for(i = 0; i < m_positions.Count; i++)
			{
				// Each marker's LineRenderer draws the segment to the next marker, wrapping to the
				// first, 0.1 further along z than the markers; every marker must carry a
				// LineRenderer.
				j = (i + 1) % m_positions.Count;
				LineRenderer line = m_positions[i].GetComponent<LineRenderer>();
				line.SetVertexCount(2);
				line.SetPosition(0, new Vector3(m_positionsFixed[i].x, m_positionsFixed[i].y, m_positionsFixed[i].z + 0.1f));
				line.SetPosition(1, new Vector3(m_positionsFixed[j].x, m_positionsFixed[j].y, m_positionsFixed[j].z + 0.1f));
				// A LoopBack path never runs from the last marker back to the first, so that
				// closing line is hidden.
				if(j == 0 && m_movingLoop == MB_WallMove.MB_WallMoveLoopBack)
				{
					line.enabled = false;
				}
			}
		}
		else
		{
			m_positions = null;
		}
		
		// destroy markers
		children = Utility_Misc.FindChildrenByName(transform, "X_");
		for(i = 0; i < children.Count; i++)
		{
			// The "X_" children are removed as soon as the wall starts.
			Destroy(children[i]);
		}
	}
	
	/// <summary>
	/// Gets the force.
	/// </summary>
	public Vector3 GetForce()
	{
		return m_force;
	}
	
	/// <summary>
	/// Sets the force.
	/// </summary>
	public void SetForce(Vector3 force)
	{
		m_force = force;
	}
	
	/// <summary>
	/// Update the wall position, call by Update.
	/// </summary>
	public void UpdatePosition()
	{
		// Moves the wall m_translationSpeed units per second along the current segment and snaps
		// to its end once the distance from the segment start reaches the segment length. With
		// three markers and LoopContinue, the index goes 0, 1, 2, then segment 2 to 0 wraps it to
		// 0. With LoopBack it goes 0 to 2, reverses, and walks 2, 1, 0 before heading forward
		// again.
		if(m_positions != null && m_positions.Count > 0)
		{

			int start;
			int stop;
			if(m_way == true)
			{
				start = m_wayIndex;
				stop = m_wayIndex + 1;
				
				if(stop == m_positions.Count && m_movingLoop == MB_WallMove.MB_WallMoveLoopContinue)
				{
					stop = 0;
				}
				
				Vector3 startPos = m_positionsFixed[start];
				// Both ends take the wall's own z, so movement stays in x and y.
				startPos.z = transform.position.z;
				Vector3 stopPos = m_positionsFixed[stop];
				stopPos.z = transform.position.z;
				transform.position += (stopPos - startPos).normalized * m_translationSpeed * Time.deltaTime;
				
				// check distance reached
				if((transform.position - startPos).sqrMagnitude >= (stopPos - startPos).sqrMagnitude)
				{
					transform.position = new Vector3(stopPos.x, stopPos.y, transform.position.z);
					m_wayIndex++;
					// In LoopContinue the index may sit at Count-1 without wrapping, so the
					// closing segment from the last marker to the first runs before the reset to
					// 0.
					if(m_wayIndex >= m_positionsFixed.Count - 1)
					{
						if(m_movingLoop == MB_WallMove.MB_WallMoveLoopContinue)
						{
							if(m_wayIndex >= m_positions.Count)
							{
								m_wayIndex = 0;
							}
						}
						else
						{
							m_way = false;
						}
					}
				}
			}
			else
			{
				start = m_wayIndex;
				stop = m_wayIndex - 1;
				Vector3 startPos = m_positionsFixed[start];
				startPos.z = transform.position.z;
				Vector3 stopPos = m_positionsFixed[stop];
				stopPos.z = transform.position.z;
				transform.position += (stopPos - startPos).normalized * m_translationSpeed * Time.deltaTime;
				
				// check distance reached
				if((transform.position - startPos).sqrMagnitude >= (stopPos - startPos).sqrMagnitude)
				{
					transform.position = new Vector3(stopPos.x, stopPos.y, transform.position.z);
					m_wayIndex--;
					// Arriving at index 0 turns the walk forward again.
					if(m_wayIndex <= 0)
					{
						m_way = true;
						m_wayIndex = 0;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// LateUpdate is called after each Update.
	/// </summary>
	public void LateUpdate()
	{
		if(m_positionsFixed != null && m_positionsFixed.Count > 0)
		{
			// reset the position
			for(int i = 0; i < m_positionsFixed.Count; i++)
			{
				// Puts each marker back at its captured world position, pointing up.
				m_positions[i].transform.position = m_positionsFixed[i];
				// update rotation
				m_positions[i].transform.up = Vector3.up;
				// update scale
				m_positions[i].transform.localScale = Vector3.one / 24.0f;
				// Cancels the parent's scale: after the 1/24 local scale the lossy scale is
				// parent/24, so the new local scale is 24/parent and each marker ends at a world
				// scale of 24 on every axis when the hierarchy is unrotated.
				m_positions[i].transform.localScale = new Vector3(1.0f / m_positions[i].transform.lossyScale.x, 1.0f / m_positions[i].transform.lossyScale.y, 1.0f / m_positions[i].transform.lossyScale.z);
			}
		}	
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	public void Update()
	{
		// While the game is not playing, neither movement nor the steam timers advance.
		if(m_game.IsPlaying() == true)
		{
			// moving
			UpdatePosition();
			
			switch(m_type)
			{
			case MB_WallType.MB_WallTypeSteam:
				// Steam cycle: active for m_timerEnabled seconds, then inactive for
				// m_timerDisabled seconds. It needs an MB_Animation, a BoxCollider and a
				// ParticleEmitter child.
				m_timer += Time.deltaTime;
				
				if(m_enabled == true)
				{
					GetComponent<MB_Animation>().m_fixedFrame = GetComponent<MB_Animation>().m_tileX - 1;
					// The collider grows in x from 0 to m_colliderSizeMax over m_colliderSpeed
					// seconds, so with a maximum of 1 and a speed of 2 it is 0.5 after one second.
					GetComponent<BoxCollider>().size = new Vector3(Mathf.Clamp(m_timer * m_colliderSizeMax / m_colliderSpeed, 0.0f, m_colliderSizeMax), 1, 1);
					if(m_timer >= m_timerEnabled)
					{
						m_timer = 0.0f;
						m_enabled = false;
						m_particle.emit = false;
					}
					else
					{
						m_particle.emit = true;
					}
					
					// A centre at minus half the size keeps one end at the wall's origin, so the
					// collider extends toward negative local x.
					GetComponent<BoxCollider>().center = new Vector3(-GetComponent<BoxCollider>().size.x / 2.0f, 0, 0);
				}
				else
				{
					// In the last second of the inactive phase the fixed frame becomes -1 instead
					// of 0; with the default of 5 seconds, from 4 seconds on.
					if(m_timer >= (m_timerDisabled - 1.0f))
					{
						GetComponent<MB_Animation>().m_fixedFrame = -1;
					}
					else
					{
						GetComponent<MB_Animation>().m_fixedFrame = 0;
					}
					GetComponent<BoxCollider>().size = Vector3.zero;
					GetComponent<BoxCollider>().enabled = false;
					if(m_timer >= m_timerDisabled)
					{
						m_timer = 0.0f;
						m_enabled = true;
						GetComponent<BoxCollider>().enabled = true;
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Raises the collision exit event.
	/// </summary>
	public void OnCollisionExit(Collision other)
	{
		// wall sliding collider
		if(m_type == MB_WallType.MB_WallTypeSliding)
		{
			MB_Character character = other.gameObject.GetComponent<MB_Character>();
			if(character != null)
			{
				// When a character stops touching a sliding wall, the wall calls
				// SetWallDisabling(true) on it.
				character.SetWallDisabling(true);
			}
		}
	}
}
