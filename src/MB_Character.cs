/*
 * Drives the player character: it rides a wheel, leaps off on a tap or when the wheel stops
 * holding it, is pulled down while airborne, and reacts to walls, water, portals and pickups. Each
 * frame, Update advances timers, water, bonuses and the on-wheel position and then calls
 * SetTexture, which picks one of nine sprite poses from the state, the attached wall and the
 * velocity. FixedUpdate adds the jump gravity and runs the wall logic. Trigger and collision
 * callbacks change the shared state (m_wheel, m_wall, m_state, water flags, m_bonuses) that those
 * two loops then read. Start must run before the others, because it resolves the child objects and
 * components they use.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MB_Character : MonoBehaviour
{
	// sprites
	[Serializable]
	public class MB_CharacterSprite
	{
		/// <summary>
		/// Sprite sheet for one pose; m_size is copied into the animation's tile counts and m_fps
		/// into its frame rate.
		/// </summary>
		public Texture2D m_texture					= null;
		public Vector2 m_size						= Vector2.zero;
		public int m_fps							= 10;
	}
	/// <summary>
	/// Read in blocks of nine poses, 0 to 8: block 0 is normal, block 1 is with the water mask,
	/// block 2 is for inverted levels. The array must cover every block that a level can select.
	/// </summary>
	public MB_CharacterSprite[] m_sprites				= null;
	
	// jump stuff
	public Vector2 m_jumpStandard						= Vector2.zero;
	/// <summary>
	/// Used by GetJumpForce when the wall normal is nearly vertical; the x part is halved there.
	/// </summary>
	public Vector2 m_jumpStuck							= Vector2.zero;
	
	// sliding
	public float m_slideFactor							= 0.0f;	
	
	// character state
	public enum MB_CharacterState
	{
		/// <summary>
		/// Values are compared by order in Update (GetState() &lt;= Start style checks apply to the
		/// game state, not this enum).
		/// </summary>
		MB_CharacterStateOnWheel						= 0,	// the character is resting on a wheel
		MB_CharacterStateJump,									// the character is jumping from a wheel
		MB_CharacterStateFall,									// the character is falling trough sky
	};
	/// <summary>
	/// Changed only through SetState, which also resets m_stateTime.
	/// </summary>
	private MB_CharacterState m_state					= MB_CharacterState.MB_CharacterStateOnWheel;
	private float m_stateTime							= 0.0f;
	
	// character dead
	private bool m_dead									= false;
	
	// game
	private MB_Game m_game								= null;
	
	// rigid body of the character
	private Rigidbody m_body							= null;
	
	// game related
	private MB_Wheel m_wheel							= null;
	/// <summary>
	/// Applied every fixed step while jumping, scaled by the global physics factor.
	/// </summary>
	public float m_gravity								= 200.0f;				// force applied to body while jumping
	/// <summary>
	/// Angle in degrees from the wheel's up vector to the character, taken when it lands;
	/// UpdateStateOnWheel uses it to keep the character at that spot on the wheel.
	/// </summary>
	private float m_wheelAngle							= 0.0f;
	/// <summary>
	/// Gap added to the wheel radius when placing the character; SetTexture sets it to 7 on
	/// inverted levels.
	/// </summary>
	public float m_radiusAdd							= 20.0f;				// used to adjust character when gets on wheel
	private Vector3 m_jumpDirection						= new Vector3();
	/// <summary>
	/// Velocities saved by SetCharacterOnPause(true) and restored by SetCharacterOnPause(false), so
	/// calls should alternate.
	/// </summary>
	private Vector3 m_backupVelocity					= Vector3.zero;
	private Vector3 m_backupAngularVelocity				= Vector3.zero;
	/// <summary>
	/// Local scale captured in Start, before anything else changes it.
	/// </summary>
	private Vector3 m_backupScale						= Vector3.zero;
	
	// jump over the wall when jump buttom is pressed
	private MB_Wall m_wall								= null;
	/// <summary>
	/// Time in fixed steps since the character latched onto the wall or began letting go of it.
	/// </summary>
	private float m_wallTimer							= 0.0f;
	/// <summary>
	/// True during the 0.25 s after letting go of a wall; m_wall is still set then, which keeps
	/// OnCollisionEnter from latching again at once.
	/// </summary>
	private bool m_wallDisabling						= false;
	/// <summary>
	/// Jump-off impulse computed when the wall was hit; it also sets the lean side of the sprite.
	/// </summary>
	private Vector3 m_wallForceCollision				= Vector3.zero;
	/// <summary>
	/// Per-step slide velocity target on sliding walls.
	/// </summary>
	private Vector3 m_wallForceSliding					= Vector3.zero;
	public float m_jumpSpeed							= 200.0f;				// force when jump button is pressed on wheel

	// bonus
	private List<MB_Bonus> m_bonuses					= new List<MB_Bonus>( 32 );
	
	// shield
	private List<GameObject> m_shields					= new List<GameObject>( 2 ); // the first is allways the bot, the second is the dish
	/// <summary>
	/// While true, the sprite flickers until m_blinkTimerMax elapses.
	/// </summary>
	private bool m_blink								= false;
	public float m_blinkTimerMax						= 2.0f;					// in seconds
	private float m_blinkTimer							= 0.0f;
	public float m_blinkPerSec							= 1.0f;					// blinks per second
	
	// components
	private GameObject m_char							= null;
	/// <summary>
	/// A digit strip that shows the water countdown.
	/// </summary>
	private GameObject m_wheelTimer						= null;					// this is the timer shows on the wheel
	
	// sounds
	private AudioSource m_soundJump						= null;
	private AudioSource m_soundOnWheel					= null;
	
	// sprites
	private MB_Animation m_sprite						= null;
	/// <summary>
	/// Pose shown last frame, or -1 before the first; it is not updated once the character is dead.
	/// </summary>
	private int m_spriteState							= -1;
	/// <summary>
	/// Seconds spent in the current pose; it restarts at zero whenever the pose changes.
	/// </summary>
	private float m_spriteTimer							= 0.0f;
	
	// water
	private bool m_waterEnabled							= false;
	/// <summary>
	/// True once a mask item has been used in the current water stay; it selects sprite block 1 and
	/// the masked countdown.
	/// </summary>
	private bool m_waterMask							= false;
	private float m_waterTimer							= 0.0f;
	/// <summary>
	/// Water time at which the character dies; a mask raises it by m_timeMaskPerSec.
	/// </summary>
	private float m_waterTimerMax						= 0.0f;
	
	// basic
    public void Start()
    {
		// Swaps each sprite's texture for the same sheet in the selected character's variant. Each
		// entry needs a texture whose name is at least two characters long.
		for( int a = 0; a < m_sprites.Length; ++a ) {
			int index;
			// Names that contain the substring, in any case, always load variant 01; all others
			// load the current character number plus one.
			if( m_sprites[a].m_texture.name.ToUpper().IndexOf( "SCAPH" ) < 0 )
				index = MB_PersistentData.m_instance.GetCharacter() + 1;
			else
				index = 1;
			
			// Drops the last two characters of the name and appends a two-digit index, e.g.
			// "Run01" with character 2 becomes Resources path "Bitmaps/Characters/Run03".
			m_sprites[a].m_texture = Resources.Load( "Bitmaps/Characters/" + m_sprites[a].m_texture.name.Substring( 0, m_sprites[a].m_texture.name.Length - 2 ) + index.ToString( "d2" ) ) as Texture2D;
		}
		
		// find and initiate
		m_game								= FindObjectOfType( typeof( MB_Game ) ) as MB_Game;
		
		// initiate
		m_body								= GetComponent<Rigidbody>();
		// Stored before any rescaling so other code can read the original scale through
		// GetBackupScale.
		m_backupScale						= transform.localScale;
		
		// SPRITES
		m_char								= Utility_Misc.FindChildByName( transform, "Char" );
		m_wheelTimer						= Utility_Misc.FindChildByName( transform, "Number" );
		// Sorted by name so that index 0 and index 1 always refer to the same two shield objects
		// in UpdateBonusDisplay.
		m_shields							= Utility_Misc.FindChildrenByName( transform, "Shield_" );
		m_shields.Sort( delegate( GameObject p1, GameObject p2 )
		{
			return p1.name.CompareTo( p2.name );
		} );
		
		// find bonuses
		m_bonuses.Clear();
		
		// sounds
		m_soundJump							= Utility_Misc.FindChildByName( transform, "Sound_Jump" ).GetComponent<AudioSource>();
		m_soundOnWheel						= Utility_Misc.FindChildByName( transform, "Sound_OnWheel" ).GetComponent<AudioSource>();
		m_sprite = m_char.GetComponent<MB_Animation>();
	}
	
	// get character backup scale
	public Vector3 GetBackupScale()
	{
		return m_backupScale;
	}
	
	// find first wheel
	public MB_Wheel FindWheelStart( Vector3 position )
	{
		// Returns the wheel nearest to position; ties keep the first wheel found because the test
		// is strict. The scene must contain at least one wheel.
		float best										= 10000000.0f;
		float distance									= 0.0f;
		
		// search for all the wheels, find all objects on the scene
		MB_Wheel[] wheels								= FindObjectsOfType( typeof( MB_Wheel ) ) as MB_Wheel[];
		int index										= 0, result = 0;
		foreach( MB_Wheel wheel in wheels ) {
			distance									= Vector3.Distance( wheel.transform.position, position );
			if( distance < best ) {
				result									= index;
				best									= distance;
			}
			
			++index;
		}
		
		// return the wheel
		return wheels[result];
	}

	// get the state of the character
	public MB_CharacterState GetState()
	{
		return m_state;
	}
	
	// set the state of the character
	public void SetState( MB_CharacterState state )
	{
		// Every state change restarts the state clock.
		m_state = state;
		m_stateTime = 0.0f;
	}
	
	// get rigid body of the character
	public Rigidbody GetBody()
	{
		return m_body;
	}
	
	// is the character dead
	public bool IsDead()
	{
		return m_dead;
	}
	
	// get data about wheel
	public MB_Wheel GetWheel()
	{
		return m_wheel;
	}

	// get data about wheel loss
	public bool GetWallDisabling()
	{
		return m_wallDisabling;
	}
	
	// set data about wheel loss
	public void SetWallDisabling( bool val )
	{
		m_wallDisabling									= val;
	}
	
	// blink
	public void SetBlink( bool blink )
	{
		m_blink = blink;
	}
	
	// set texture depending of the status
	public void SetTexture()
	{
		// Chooses a pose (0 on wheel, 1 to 8 for jumps, falls and wall contact), a lean angle and
		// a scale, then applies texture, blink, countdown digit and rotation. Called every frame
		// from Update, even when the game is not playing.
		bool levelInverted								= MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_levelInverted;
		int sprite										= 0;
		int angle										= 0;
		// Lean in degrees for wall poses, applied about the forward axis on top of the body
		// rotation.
		int tiltAngle									= 20;
		
		// compute sprite
		if( m_wall != null ) {
			// While a wall is attached, the pose comes from the stored forces rather than from
			// velocity, because the body is held or steered by the wall logic.
			switch( m_wall.m_type ) {
			case MB_Wall.MB_WallType.MB_WallTypeSliding:
				// The sliding direction decides the side once it has a noticeable x component;
				// otherwise the side of the stored jump-off force is used.
				if( Mathf.Abs( m_wallForceSliding.x ) > 0.1f ) {
					if( m_wallForceSliding.x < 0.0f ) {
						sprite									= 4;
						angle									= tiltAngle;
					}
					else {
						sprite									= 5;
						angle									= -tiltAngle;
					}
				}
				else {
					if( m_wallForceCollision.x < 0.0f ) {
						sprite									= 4;
						angle									= tiltAngle;
					}
					else {
						sprite									= 5;
						angle									= -tiltAngle;
					}
				}
				break;
			case MB_Wall.MB_WallType.MB_WallTypeStuck:
				// On a sticking wall the pose and lean are mirrored relative to sliding walls: a
				// jump force to the left gives pose 1 with a negative lean.
				if( m_wallForceCollision.x < 0.0f ) {
					sprite									= 1;
					angle									= -tiltAngle;
				}
				else {
					sprite									= 2;
					angle									= tiltAngle;
				}
				break;
			default:
				// Other wall types get no lean, only a side pose.
				sprite										= m_wallForceCollision.x < 0.0f ? 1 : 2;
				break;
			}
		}
		else {
			// Airborne poses: rising and slow sideways (|vx| < 60) gives 3, rising and fast gives
			// 1 or 2 by direction, falling and fast gives 4 or 5.
			switch( m_state ) {
			case MB_CharacterState.MB_CharacterStateOnWheel:
				sprite										= 0;
				break;
			case MB_CharacterState.MB_CharacterStateJump:
			case MB_CharacterState.MB_CharacterStateFall:
				if( m_body.velocity.y > 0.0f ) {
					if( Mathf.Abs( m_body.velocity.x ) < 60f ) {
						sprite = 3;
					}
					else {
						sprite = m_body.velocity.x < 0.0f ? 1 : 2;
					}
				}
				else {
					if( Mathf.Abs( m_body.velocity.x ) < 60f ) {
						// When falling slowly, pose 7 is used right after leaving a wheel (last
						// pose 0) and kept while it lasts; every other route gives 6.
						if( m_spriteState == 0 || m_spriteState == 7 ) {
							sprite = 7;
						}
						else {
							sprite = 6;
						}
					}
					else {
						sprite = m_body.velocity.x < 0.0f ? 4 : 5;
					}
				}
				
				// After two seconds in one airborne pose, or if the last pose was 8, the pose
				// becomes 8. Since pose 8 then matches m_spriteState, it holds for the rest of the
				// flight.
				if( sprite != 0 && m_spriteState != 0 && ( m_spriteState == 8 || m_spriteTimer >= 2.0f ) )
					sprite										= 8;
					
				break;
			}
		}
		
		// Block offset: 18 on inverted levels, else 9 with the mask, else 0.
		int offset = ( levelInverted ? 2 : ( m_waterMask ? 1 : 0 ) ) * 9;
		if( sprite == 0 ) {
			// Integer arithmetic truncates before the value becomes a float: a 256-pixel-wide
			// texture gives 200*256/252 = 203.
			float scalex									= 200 * m_sprites[offset].m_texture.width / 252;
			float scaley									= 200 * m_sprites[offset].m_texture.height / 131;
			float scaleFactor								= 1f;
			// Character 1 on a normal level shows its wheel pose at 80% size.
			if( MB_PersistentData.m_instance.GetCharacter() == 1 && !levelInverted ) {
				scaleFactor								= 0.8f;
			}
			
			m_char.transform.localScale						= new Vector3( scalex * scaleFactor, scaley * scaleFactor, 1.0f );
			
			// Only the inverted-level block changes the wheel gap, and the new value stays for the
			// rest of the scene.
			if( offset == 18 ) {
				m_radiusAdd									= 7.0f;
			}
		}
		else {
			float scaleFactor								= 1f;
			if( MB_PersistentData.m_instance.GetCharacter() == 1 && !levelInverted ) {
				scaleFactor								= 1f;
			}

			m_char.transform.localScale						= new Vector3( 320 * scaleFactor, 320 * scaleFactor, 1.0f );
		}
		
		// load texture
		m_sprite.m_tileX								= (int)m_sprites[sprite + offset].m_size.x;
		m_sprite.m_tileY								= (int)m_sprites[sprite + offset].m_size.y;
		m_sprite.m_fps									= m_sprites[sprite + offset].m_fps;
		m_char.renderer.material.SetTexture( "_MainTex", m_sprites[sprite + offset].m_texture );
		
		// blink
		if( !m_blink || ( ( int )( m_blinkTimer * m_blinkPerSec ) & 0x1 ) == 1 ) {
			// Blinking hides the sprite on even whole periods: at m_blinkPerSec 1 it is hidden for
			// t in [0,1) and shown for [1,2).
			m_char.renderer.enabled = true;
		}
		else {
			m_char.renderer.enabled = false;
		}
		
		// more behavior
		if( sprite != m_spriteState ) {
			// Restarting the pose clock here drives both the wheel idle cycle and the two-second
			// switch to pose 8.
			m_spriteTimer								= 0.0f;
		}
		
		switch( sprite ) {
		case 0:
			// Wheel idle: frame 0 for the first 0.5 s, then frame 1. At 0.9 s the clock goes back
			// to zero, so the cycle repeats roughly every 0.9 s.
			if( m_spriteTimer < 0.5f ) {
				m_sprite.m_fixedFrame = 0;
			}
			else if( m_spriteTimer < 0.9f ) {
				m_sprite.m_fixedFrame = 1;
			}
			else {
				m_sprite.m_fixedFrame = 1;
				m_spriteTimer = 0.0f;
			}
			break;
			
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
			// -1 lets the animation run freely instead of holding a frame.
			m_sprite.m_fixedFrame						= -1;
			break;
		}
		m_spriteTimer									+= Time.deltaTime;
		
		// A dead character is held on frame 0, and m_spriteState is left at its last live value.
		if( m_dead ) {
			m_sprite.m_fixedFrame = 0;
		}
		else {
			m_spriteState = sprite;
		}
		
		// put timer
		int number										= ( int )( m_waterMask ? MB_PersistentData.m_instance.m_timeMaskPerSec - ( m_waterTimer - MB_PersistentData.m_instance.m_timeFreeMask ) : MB_PersistentData.m_instance.m_timeFreeMask - m_waterTimer );
		// Countdown without a mask is int(free - t) + 1, so with 5 s free and t = 0.3 it shows 5.
		// With a mask it is int(perMask - (t - free)) + 1, so with a 10 s mask at t = 7 it shows
		// 9.
		SetTimer( m_waterEnabled && !m_dead, number + 1, Color.red );

		// rotation
		m_char.transform.rotation						= transform.rotation * Quaternion.AngleAxis( angle, Vector3.forward );
	}
	
	/// <summary>
	/// Freezes the body for a pause by storing and zeroing its linear and angular velocity; false
	/// restores the stored values.
	/// </summary>
	public void SetCharacterOnPause( bool val )
	{
		if( val ) {
			m_backupVelocity							= m_body.velocity;
			m_backupAngularVelocity						= m_body.angularVelocity;
			
			m_body.velocity 							= m_body.angularVelocity = Vector3.zero;
		}
		else {
			m_body.velocity								= m_backupVelocity;
			m_body.angularVelocity						= m_backupAngularVelocity;
		}
	}
	
	// init to state wheel
	public void InitiateStateOnWheel( MB_Wheel wheel )
	{
		// this make sure that multiple objects cross at the same trigger time, avoid problems
		if( wheel.CanFix() ) {
			// Does nothing unless the wheel reports it can take the character. Once it can,
			// m_wheel is set even if the landing is then rejected.
			m_wheel										= wheel;
		
			// get angle of initiation
			Vector3 direction							= transform.position - m_wheel.GetMain().transform.position;
			// Only the in-plane direction counts; it is flattened to the XY plane before the angle
			// is measured.
			direction.z									= 0.0f;
			direction									= direction.normalized;
			// Scaling does not change the rotation measured next; only the direction matters.
			direction 									*= m_wheel.GetRadius();
			// eulerAngles.z falls in [0,360) and is the rotation that takes the character's
			// direction onto the wheel's up vector.
			m_wheelAngle								= Quaternion.FromToRotation( direction, m_wheel.GetMain().transform.up ).eulerAngles.z;
			
			// check that this angle is accepted on my wheel
			int bonusShield=IsBonusActive(MB_Bonus.MB_BonusType.MB_BonusTypeShield);
			// An active shield bonus lets the character land at any angle.
			if( m_wheel.IsAcceptedOnWheel( m_wheelAngle )|| bonusShield >= 0 )
			{
				// back to normal
				m_body.velocity = m_body.angularVelocity = Vector3.zero;
				// Velocities are zeroed before the state change, so the wheel fully holds the
				// character from here on.
				SetState( MB_CharacterState.MB_CharacterStateOnWheel );
				
				// Adds to the player's usage counters for each wheel kind.
				if( m_wheel.m_type == MB_Wheel.MB_WheelType.MB_WheelTypeStandard ) MB_PersistentData.m_instance.m_player.m_usedWheelsStandard++;
				else if( m_wheel.m_type == MB_Wheel.MB_WheelType.MB_WheelTypeSteamClassic || m_wheel.m_type == MB_Wheel.MB_WheelType.MB_WheelTypeSteamSpinning ) MB_PersistentData.m_instance.m_player.m_usedWheelsSteam++;
				else if( m_wheel.m_type == MB_Wheel.MB_WheelType.MB_WheelTypeSteamFire ) MB_PersistentData.m_instance.m_player.m_usedWheelsFire++;
			}
			else {
				// rebound
				m_body.AddForce( -m_body.velocity * 2.0f * MB_PersistentData.m_instance.m_physicsFactor, ForceMode.Impulse );				
			}
		}
	}

	// gets radius add
	public float GetRadiusAdd()
	{
		// Distance from the wheel centre at which the character is placed. Wheel scales above 1
		// enlarge it, and smaller scales are ignored: radius 100, gap 20, scale 1.5 gives 180,
		// while scale 0.5 gives 120.
		float result									= m_wheel.GetRadius() + m_radiusAdd;
		if( m_wheel.transform.localScale.x > 1.0f ) {
			result										*= m_wheel.transform.localScale.x;
		}
		
		// done
		return result;
	}
	
	// gets the force for the collision only (wall)
	public Vector3 GetJumpForce( Vector3 force, Vector3 norm, bool alwaysUp )
	{
		// compute direction
		if (Mathf.Abs(norm.x) < 0.2f) {
			// down against standard
			if( norm.y < 0 ) {
				// Normal nearly vertical (|x| < 0.2): x is half of m_jumpStuck.x, opposite in sign
				// to the incoming force's x. With m_jumpStuck (100,300) and force.x = -5, x
				// becomes 50.
				force.x								= -m_jumpStuck.x / 2f * ( force.x < 0f ? -1 : 1 );
				// A normal pointing down pushes the character downward; an upward normal pushes it
				// up by m_jumpStuck.y.
				force.y								= -m_jumpStuck.y;
			}
			else {
				force.x								= -m_jumpStuck.x / 2f * ( force.x < 0f ? -1 : 1 );
				force.y								= m_jumpStuck.y;
			}
		}
		else if (Mathf.Abs(norm.y) < 0.2f) {
			// side
			if( m_body.velocity.y < 0f && !alwaysUp ) {
				// Only the 40% scaling below is applied; x keeps the sign of the incoming force.
				force.y								= 0.0f;
				// Hitting a side while descending keeps 40 percent of the horizontal push and no
				// vertical one, unless alwaysUp forces a full jump.
				force								*= 0.4f;
			}
			else {
				// Normal nearly horizontal while rising, or when alwaysUp is set: a full standard
				// jump whose x keeps the sign of the incoming force.
				force.x								= m_jumpStandard.x * ( force.x < 0f ? -1 : 1 );
				force.y								= m_jumpStandard.y;
			}
		}
		else {
			// up
			if( norm.y < 0f ) {
				// Diagonal surface facing down: damped the same way as a descending side hit.
				force.y								= 0.0f;
				force								*= 0.4f;
			}
			else {
				// Diagonal surface facing up: the jump follows the normal's sides, and norm.y is
				// non-negative here, so y equals m_jumpStandard.y.
				force.x								= m_jumpStandard.x * ( norm.x < 0f ? -1 : 1 );
				force.y								= m_jumpStandard.y * ( norm.y < 0f ? -1 : 1 );
			}
		}
		
		// done
		return force;
	}
	
	// gets the force for the sliding only (wall)
	public Vector3 GetSlidingForce( Vector3 force, Vector3 norm )
	{
		// The incoming force is ignored. The slide runs along the wall surface, at right angles to
		// the normal, and is oriented so that dir.y <= 0 (downhill or level).
		Vector3 dir;
		dir.x											= norm.y;
		dir.y											= -norm.x;
		dir.z											= 0.0f;
		// Example: normal (1,0) gives (0,-1), a straight drop; normal (0,1) gives (0,0), which
		// flips to (-1,0).
		if( dir.y >= 0.0f ) {
			dir											= -dir;
		}
		dir.Normalize();
		
		// force
		force											= m_slideFactor * dir;
		// On a nearly level surface (|dir.y| <= 0.2) the slide follows the current horizontal
		// motion: rightward velocity flips (-1,0) to (+1,0).
		if( Mathf.Abs( dir.y ) <= 0.2f ) {
			if( m_body.velocity.x > 0 ) {
				force *= -1f;
			}
		}
		
		// done
		return force;
	}

	// update position when on wheel
	public void UpdateStateOnWheel()
	{
		// Places the character by rotating the wheel's current up vector back by m_wheelAngle, so
		// it rides along as the wheel turns, at GetRadiusAdd() from the centre.
		Vector3 newpos									= m_wheel.GetMain().transform.position + Quaternion.AngleAxis( m_wheelAngle, -Vector3.forward ) * m_wheel.GetMain().transform.up * GetRadiusAdd();
		// Z is kept so the character stays on its own depth layer.
		newpos.z										= transform.position.z;
		transform.position								= newpos;
		
		// rotation
		Vector3 direction								= transform.position - m_wheel.GetMain().transform.position;
		direction.z										= 0.0f;
		// Turns the character so its up points away from the wheel centre.
		transform.rotation								= Quaternion.FromToRotation( Vector3.up, direction );
	}
		
	// init jump states
	public void InitiateStateJump()
	{
		// Index of an active jump bonus, or -1; if one exists, its m_jumpFactor scales the launch.
		int bonusJump=IsBonusActive(MB_Bonus.MB_BonusType.MB_BonusTypeJump);
		
		// jump
		m_jumpDirection									= transform.position - m_wheel.GetMain().transform.position;
		// Launch direction is the outward radial direction from the wheel centre, flattened to XY.
		m_jumpDirection.z								= 0.0f;
		m_jumpDirection.Normalize();
		// Upright again before flight, since on the wheel it was turned to face outward.
		transform.up									= Vector3.up;
		// Velocities are cleared so the impulse alone sets the launch speed.
		m_body.velocity = m_body.angularVelocity				= Vector3.zero;
		m_body.AddForce( m_jumpDirection * m_jumpSpeed * ( bonusJump >= 0 ? m_bonuses[bonusJump].m_jumpFactor : 1f ) * MB_PersistentData.m_instance.m_physicsFactor, ForceMode.Impulse );
		SetState( MB_CharacterState.MB_CharacterStateJump );
		
		if( bonusJump >= 0 ) {
			MB_PersistentData.m_instance.m_player.m_usedBonusSpeed++;
		}
	}

	// update jump state
	public void UpdateStateJump()
	{
		// Extra constant downward force while jumping; no equivalent is applied in the fall state.
		m_body.AddForce( m_gravity * -Vector3.up * MB_PersistentData.m_instance.m_physicsFactor, ForceMode.Force );
	}
	
	// init fall state
	public void InitiateStateFall( bool rotation )
	{
		// Releases any joint holding the character to a wall; m_wall itself is left set.
		if( m_wall != null ) {
			m_wall.GetComponent<FixedJoint>().connectedBody= null;
		}
			
		// Cancels upward motion first, plus a small extra 5 units, so the fall always begins
		// heading down.
		if( m_body.velocity.y > 0f ) {
			m_body.AddForce( -Vector3.up * ( m_body.velocity.y + 5.0f ) * MB_PersistentData.m_instance.m_physicsFactor, ForceMode.Impulse );
		}
				
		// A death fall (rotation true) uses a light 100 push; other falls use 1600.
		m_body.AddForce( -Vector3.up * ( rotation ? 100.0f : 1600.0f ) * MB_PersistentData.m_instance.m_physicsFactor, ForceMode.Impulse );
		m_body.angularVelocity							= Vector3.zero;
		// Unfreezes z rotation only, so the torque below can spin the body in the plane.
		m_body.constraints								= RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

		// Spin direction is chosen by the sign of horizontal velocity.
		m_body.AddRelativeTorque( (m_body.velocity.x >= 0f ? -1 : 1) * Vector3.forward * 5.0f * MB_PersistentData.m_instance.m_physicsFactor, ForceMode.Impulse );
		
		SetState( MB_CharacterState.MB_CharacterStateFall );
	}
	
	// update fall state
	public void UpdateStateFall()
	{
	}

	// countersteer for wall interaction
	public void InitiateStateOnWall( MB_Wall wall, Vector3 force, Vector3 norm )
	{
		// Set for wall types that latch the character; only those make m_wall non-null.
		bool skip										= false;
		
		// play the wall audio
		if( wall.m_type != MB_Wall.MB_WallType.MB_WallTypeStuck ) {
			// Every wall type except the sticking one plays its sound on contact.
			MB_PersistentData.m_instance.PlaySound( wall.GetComponent<AudioSource>(), true );
		}
		
		switch( wall.m_type ) {
		// Bouncing walls: the jump force is applied at once and no wall is latched, so later hits
		// go through this method again.
		case MB_Wall.MB_WallType.MB_WallTypeStandard:
		case MB_Wall.MB_WallType.MB_WallTypeSteam:
			m_wallForceCollision						= GetJumpForce( force, norm, false );
			force 										= m_wallForceCollision;
			break;
			
		case MB_Wall.MB_WallType.MB_WallTypeSliding:
			// Sliding walls: both the slide and the later jump-off force are stored, and
			// cancelling the velocity stops the body against the wall.
			m_wallForceSliding							= GetSlidingForce( force, norm );
			m_wallForceCollision						= GetJumpForce( force, norm, true );
			force										= -m_body.velocity;
			skip										= true;
			break;
		
		// Sticking walls: the body is stopped and joined to the wall until the button releases it
		// in ManageWallInfluence.
		case MB_Wall.MB_WallType.MB_WallTypeStuck:
			m_wallForceCollision						= GetJumpForce( force, norm, true );
			force 										= -m_body.velocity;
			wall.GetComponent<FixedJoint>().connectedBody= m_body;
			skip										= true;
			break;
			
		case MB_Wall.MB_WallType.MB_WallTypeMagic:
			// Magic walls bounce like standard ones with a shield; without one they hold the body
			// for m_timerDisabled seconds.
			m_wallForceCollision						= GetJumpForce( force, norm, true );

			int bonusShield=IsBonusActive(MB_Bonus.MB_BonusType.MB_BonusTypeShield);
			if( bonusShield >= 0 ) {
				force 									= m_wallForceCollision;
			}
			else {
				force 									= -m_body.velocity;
				wall.GetComponent<FixedJoint>().connectedBody= m_body;
				skip									= true;
			}
			break;
		}
		
		// Latching restarts the wall clock used for release and the 0.25 s disable window.
		if( skip == true ) {
			m_wall 										= wall;
			m_wallTimer									= 0.0f;
		}
		
		// apply force
		if( force != Vector3.zero ) m_body.AddForce( force * MB_PersistentData.m_instance.m_physicsFactor, ForceMode.Impulse );
	}
	
	// bonus stuff
	public int IsBonusActive( MB_Bonus.MB_BonusType type )
	{
		// Returns the index of the first active bonus of that type in m_bonuses, or -1; callers
		// use the index directly.
		for( int a = 0; a < m_bonuses.Count; ++a ) {
			if( m_bonuses[a].m_type == type )
				return a;
		}
		
		return -1;
	}
	/// <summary>
	/// Shows the bonus of that type on the two shield objects and returns true, or hides both and
	/// returns false.
	/// </summary>
	public bool UpdateBonusDisplay( MB_Bonus.MB_BonusType type )
	{
		int index										= IsBonusActive( type );
		if( index >= 0 ) {
			// Index 0 shows the bonus's first texture and index 1 its second; this relies on the
			// name sort done in Start.
			m_shields[0].renderer.enabled				= true;
			m_shields[0].renderer.material.SetTexture( "_MainTex", m_bonuses[index].m_anim01 );
			m_shields[1].renderer.enabled				= true;
			m_shields[1].renderer.material.SetTexture( "_MainTex", m_bonuses[index].m_anim02 );
			
			// Example: m_timeMax 10, loop time 1, fps 8. Frame 0 is held until 9 s, and at 9.5 s
			// the frame is (9.5-9)*8 = 4.
			MB_Animation sprite							= m_shields[1].GetComponent<MB_Animation>();
			// The second shield texture stays on frame 0 until its last loop, then plays that loop
			// once at the sprite's fps, animating the bonus running out.
			if( m_bonuses[index].GetTime() <= m_bonuses[index].m_timeMax - sprite.GetLoopTime() ) {
				sprite.m_fixedFrame						= 0;
			}
			else {
				sprite.m_fixedFrame						= ( int )( ( m_bonuses[index].GetTime() - ( m_bonuses[index].m_timeMax - sprite.GetLoopTime() ) ) * sprite.m_fps );
			}
			
			return true;
		}
		else {
			m_shields[0].renderer.enabled				= false;
			m_shields[1].renderer.enabled				= false;		
			return false;
		}
	}
	/// <summary>
	/// Ticks all bonuses, removes the expired ones, triggers the ad when a pub bonus ends and
	/// refreshes the display.
	/// </summary>
	public void UpdateBonuses()
	{
		bool pubActiveBefore							= IsBonusActive( MB_Bonus.MB_BonusType.MB_BonusTypePub ) >= 0;
		// Counts down so that removals do not shift entries that have not been visited yet.
		for( int a = m_bonuses.Count - 1; a >= 0; --a ) {
			// UpdateMe returning true marks the bonus as finished.
			if( m_bonuses[a].UpdateMe() == true ) {
				m_bonuses.Remove( m_bonuses[a] );
			}
		}
		bool pubActiveAfter							= IsBonusActive( MB_Bonus.MB_BonusType.MB_BonusTypePub ) >= 0;
		
		// ad sttuf
		if( pubActiveBefore && !pubActiveAfter )
		{
			MB_PersistentData.m_instance.GetTapJoy().DisplayAd();
		}
		
		// display hud info
		if( !UpdateBonusDisplay( MB_Bonus.MB_BonusType.MB_BonusTypeShield ) &&
		    !UpdateBonusDisplay( MB_Bonus.MB_BonusType.MB_BonusTypeJump ) ) {
			UpdateBonusDisplay( MB_Bonus.MB_BonusType.MB_BonusTypeTime );
		}
	}

	// gest if the mouse is down
	public bool ButtonDown( bool limit )
	{
		// get a box to avoid stuff
		float topBarHeight								= m_game.GetHud().m_backgroundUpLeft.m_position.height;
		
		// get a box to avoid stuff
		Rect rect										= Utility_Misc.UpdateDimension( new Rect( 0.0f, topBarHeight, Utility_Misc.m_screenRect.width, Utility_Misc.m_screenRect.height ) );
		// Needs both a mouse-button-0 press this frame and at least one touch; the first touch
		// must lie below the top HUD bar. Touch y is flipped because touch origin is bottom-left
		// while the rect uses top-left.
		if( Input.GetMouseButtonDown( 0 ) && Input.touchCount > 0 && rect.Contains( new Vector2( Input.touches[0].position.x, Screen.height - Input.touches[0].position.y ) ) )
		{
			// With limit set, presses count only while the game is in its move state.
			if( !limit || m_game.GetState() == MB_Game.MB_GameState.MB_GameStateMove ) {
				return true;
			}
		}
		
		return false;
	}

	// manage jump on wall stuff
	public void ManageWallInfluence()
	{
		// Runs each fixed step: applies the wall's pull or release impulse and ends the disable
		// window.
		Vector3 force									= Vector3.zero;
		
		// time
		m_wallTimer										+= Time.fixedDeltaTime;
		// After letting go, the wall reference is kept for 0.25 s so the collision that may still
		// follow does not latch the character again.
		if( m_wallDisabling && m_wallTimer >= 0.25f ) {
			m_wall										= null;
			m_wallDisabling								= false;
		}
		
		if( m_wall != null ) {
			if( m_wallDisabling == false ) {
				switch( m_wall.m_type ) {
				case MB_Wall.MB_WallType.MB_WallTypeSliding:
					if( ButtonDown( true ) ) {
						// Jump-off: the impulse cancels the current velocity and adds the stored
						// jump force, and the disable window starts.
						force							= -m_body.velocity + m_wallForceCollision;
						m_wallDisabling					= true;
						m_wallTimer						= 0.0f;
					}
					else {
						// Without a press, each step resets velocity toward the slide vector,
						// which keeps the glide speed constant.
						force							= -m_body.velocity + m_wallForceSliding;
					}
					break;
				
				case MB_Wall.MB_WallType.MB_WallTypeStuck:
					if( ButtonDown( true ) ) {
						// The joint must be released before the impulse, or the wall would still
						// hold the body.
						m_wall.GetComponent<FixedJoint>().connectedBody= null;
						force							= m_wallForceCollision;
						m_wallDisabling					= true;
						m_wallTimer						= 0.0f;
					}
					break;
					
				case MB_Wall.MB_WallType.MB_WallTypeMagic:
					// Magic walls let go by themselves after the wall's own delay, with no press
					// needed.
					if( m_wallTimer >= m_wall.m_timerDisabled ) {
						m_wall.GetComponent<FixedJoint>().connectedBody= null;
						force							= m_wallForceCollision;
						m_wallDisabling					= true;
						m_wallTimer						= 0.0f;
					}
					break;
				
				default:
					break;
				}

				// apply power
				m_body.AddForce( force * MB_PersistentData.m_instance.m_physicsFactor, ForceMode.Impulse );
			}
		}
		else {
			// With no wall attached the clock stays at zero.
			m_wallTimer = 0.0f;
		}
	}
	
	/// <summary>
	/// Marks the run as lost, ends the game and starts a spinning fall; m_dead then blocks further
	/// triggers and collisions.
	/// </summary>
	public void KillPlayer()
	{
		m_dead = true;
		MB_PersistentData.m_instance.m_playingData.m_win = false;
		m_game.SetState( MB_Game.MB_GameState.MB_GameStateEnd );
		InitiateStateFall( true );
	}

	// update any state of the character
	public void FixedUpdate()
    {
		// only if is playing
		if( m_game.IsPlaying() ) {
			// update state
			switch( m_state ) {
			// Wheel riding is handled in Update, so nothing is done here.
			case MB_CharacterState.MB_CharacterStateOnWheel:
				break;
			
			case MB_CharacterState.MB_CharacterStateJump:
				UpdateStateJump();
				break;
			
			case MB_CharacterState.MB_CharacterStateFall:
				UpdateStateFall();
				break;
			}
			
			// wall stuff
			ManageWallInfluence();
		}
	}
	
	public void Update()
	{
		// Runs while playing and in the game states ordered at or before the start state;
		// SetTexture below runs in every state.
		if( m_game.IsPlaying() || m_game.GetState() <= MB_Game.MB_GameState.MB_GameStateStart ) {
			// increment timer
			m_stateTime									+= Time.deltaTime;
			
			// control water
			if( m_waterEnabled && m_game.IsPlaying() ) {
				// Water time counts only during play and resets when out of water.
				m_waterTimer							+= Time.deltaTime;
				if( m_waterTimer >= m_waterTimerMax ) {
					// The previous frame's time was still under the free limit, so this is the
					// first crossing. At most one mask is used per stay: with 5 s free and a 10 s
					// mask, death comes at 15 s, or at 5 s without a mask.
					if( m_waterTimer - Time.deltaTime < MB_PersistentData.m_instance.m_timeFreeMask ) {
						MB_PersistentData.MB_ShopItem item = MB_PersistentData.m_instance.GetShopItem( ( int )MB_Bonus.MB_BonusType.MB_BonusTypeMask, MB_PersistentData.MB_ShopItemType.MB_TypeBonus );
						if( item.m_owned > 0 ) {
							m_waterMask				= true;
							item.m_owned			-= 1;
							m_waterTimerMax			+= MB_PersistentData.m_instance.m_timeMaskPerSec;
							MB_PersistentData.m_instance.m_player.m_usedBonusMask++;
							// The spent mask is saved at once.
							MB_PersistentData.m_instance.Saveitems();
						}
					}
					
					// kill character
					if( m_waterTimer >= m_waterTimerMax ) {
						// Checked again because a mask may have just moved the limit.
						KillPlayer();
					}
				}
			}
			else {
				m_waterTimer							= 0.0f;
				// Outside water the limit returns to the free time and the mask state clears.
				m_waterTimerMax							= MB_PersistentData.m_instance.m_timeFreeMask;
				m_waterMask								= false;
			}
			
			// this can order jump
			UpdateBonuses();
			
			// update state
			switch (m_state) {
			case MB_CharacterState.MB_CharacterStateOnWheel:
				if (m_wheel != null) {
					// Position is updated before the jump check so that the launch direction uses
					// the current spot on the wheel.
					UpdateStateOnWheel();
						
					// check jump if pressed (at this point jump is only allowed on circle wheels)
					if (m_wheel.CanJump() && ButtonDown( true ) ) {
						// A tap launches only from wheels that allow jumping.
						InitiateStateJump();
					}
					
					// check if still on wheel
					if (!m_wheel.CanFix() || (
						!m_wheel.IsAcceptedOnWheel( m_wheelAngle )
						&& IsBonusActive(MB_Bonus.MB_BonusType.MB_BonusTypeShield) < 0	)) {
						// Forced launch when the wheel stops holding or the angle leaves the
						// accepted range, unless a shield is active.
						InitiateStateJump();
					}
				}
				break;
				
			case MB_CharacterState.MB_CharacterStateJump:
				break;
				
			case MB_CharacterState.MB_CharacterStateFall:
				break;
			}
			
			// camera control
			Transform t										= Camera.mainCamera.transform;
			// The camera follows the character vertically only.
			t.position										= t.position + new Vector3( 0, transform.position.y - t.position.y, 0 );
			
			// blink control
			if( m_blink ) {
				m_blinkTimer								+= Time.deltaTime;
				// Blink stops by itself after m_blinkTimerMax seconds.
				if( m_blinkTimer >= m_blinkTimerMax ) {
					m_blinkTimer							= 0.0f;
					m_blink									= false;
				}
			}
			else {
				m_blinkTimer							= 0.0f;
			}
		}
		
		// update texture data
		SetTexture();
	}
	
	/// <summary>
	/// Trigger contacts are ignored during pre-start and after death; otherwise the first matching
	/// component decides: water, portal, wheel, star, mixed bonus, treasure, then bonus.
	/// </summary>
	public void OnTriggerEnter( Collider other )
	{
		// get components
		MB_Wheel wheel									= other.gameObject.GetComponent<MB_Wheel>();
		
		// in case of prestart the wheel is the bad guy :)
		if( m_game.GetState() == MB_Game.MB_GameState.MB_GameStatePreStart ) {

		}
		else if( !m_dead ) {
			// actions with wheels
			MB_Water water								= other.gameObject.GetComponent<MB_Water>();
			if( water != null ) {
				// if level is not inverted enable water
				if( !MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_levelInverted ) {
					// Water has no effect on inverted levels.
					m_waterEnabled							= true;
				}
			}
			else {
				MB_Portal portal						= other.gameObject.GetComponent<MB_Portal>();
				if( portal != null ) {
					// Both portals are flagged so that arriving inside the connected one does not
					// send the character straight back.
					if( !portal.GetGoesThroughPortal() && portal.m_connectedPortal != null ) {
						portal.SetGoesThroughPortal( true );
						portal.m_connectedPortal.SetGoesThroughPortal( true );
						// Only x and y move to the connected portal; z is kept.
						Vector3 pos						= transform.position;
						pos.x							= portal.m_connectedPortal.transform.position.x;
						pos.y							= portal.m_connectedPortal.transform.position.y;
						transform.position				= pos;
						MB_PersistentData.m_instance.m_player.m_usedPortals++;
					}
				}
				else {
					if( wheel != null ) {
						// Landing checks happen in InitiateStateOnWheel, which may reject or
						// bounce.
						InitiateStateOnWheel( wheel );
					}
					else {
						MB_Star star					= other.gameObject.GetComponent<MB_Star>();
						if( star != null ) {
							// disable object
							star.gameObject.active		= false;
							
							// Stars count toward the current run.
							++MB_PersistentData.m_instance.m_playingData.m_stars;
							MB_PersistentData.m_instance.PlaySound( star.GetComponent<AudioSource>(), true );
						}
						else {
							MB_MixedBonus mixed			= other.gameObject.GetComponent<MB_MixedBonus>();
							if( mixed != null ) {
								mixed.gameObject.SetActiveRecursively( false );							
								MB_PersistentData.m_instance.PlaySound( mixed.GetComponent<AudioSource>(), true );

								List<MB_PersistentData.MB_ShopItem> items = MB_PersistentData.m_instance.GetShopItems(MB_PersistentData.MB_ShopItemType.MB_TypeBonus);
								// Needs at least four bonus item types. It pauses the game, flags
								// the HUD and grants two of each of the first four.
								if( items != null && items.Count >= 4 ) {
									m_game.SetPause( true );
									m_game.GetHud().m_bonusMixed = true;
									items[0].m_owned		+= 2;
									items[1].m_owned		+= 2;
									items[2].m_owned		+= 2;
									items[3].m_owned		+= 2;
									MB_PersistentData.m_instance.Saveitems();
									MB_PersistentData.m_instance.SetMixedBonus( true );
								}
							}
							else {
								MB_Treasure treasure	= other.gameObject.GetComponent<MB_Treasure>();
								if( treasure != null ) {
									treasure.gameObject.SetActiveRecursively( false );
									MB_PersistentData.m_instance.m_playingData.m_treasureFound = true;
									MB_PersistentData.m_instance.PlaySound( treasure.GetComponent<AudioSource>(), true );
								}
								else {
									MB_Bonus bonus				= other.gameObject.GetComponent<MB_Bonus>();
									// Only a visible bonus can be picked up.
									if( bonus != null && bonus.gameObject.renderer.enabled == true ) {
										// stock
										bool pubPickedUp=IsBonusActive(MB_Bonus.MB_BonusType.MB_BonusTypePub)<0 && bonus.m_type==MB_Bonus.MB_BonusType.MB_BonusTypePub;
										// Picking up a pub bonus when none is active closes the
										// ad.
										if( pubPickedUp )
										{
											MB_PersistentData.m_instance.GetTapJoy().CloseAd();
										}
											
										// update data
										List<MB_PersistentData.MB_ShopItem> items		= MB_PersistentData.m_instance.GetShopItems( MB_PersistentData.MB_ShopItemType.MB_TypeBonus );
										// Shop items are indexed by the bonus type's enum value.
										// The bonus activates only if one is owned; that item is
										// spent, saved, and the pickup is hidden.
										if( items[( int )bonus.m_type].m_owned > 0 ) {
											items[( int )bonus.m_type].m_owned			-= 1;
											m_bonuses.Add( bonus );
											MB_PersistentData.m_instance.PlaySound( bonus.GetComponent<AudioSource>(), true );
											
											bonus.gameObject.SetActiveRecursively( false );
											MB_PersistentData.m_instance.Saveitems();
										}
										
										// Usage counters are updated for time and shield pickups.
										switch( bonus.m_type ) {
										case MB_Bonus.MB_BonusType.MB_BonusTypeTime:
											MB_PersistentData.m_instance.m_player.m_usedBonusTime++;
											break;
											
										case MB_Bonus.MB_BonusType.MB_BonusTypeShield:
											MB_PersistentData.m_instance.m_player.m_usedBonusShield++;
											break;
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	public void OnTriggerExit( Collider other )
	{
		// get components
		MB_Water water									= other.gameObject.GetComponent<MB_Water>();
		
		// actions with walls
		if( water != null ) {
			// Leaving water stops the countdown; Update resets the timers on its next pass.
			m_waterEnabled								= false;
		}
	}
	
	public void OnCollisionEnter( Collision other )
	{
		// Wall contacts count only while airborne, alive, and outside the game's wait and
		// pre-start states.
		if( !m_dead && m_state != MB_CharacterState.MB_CharacterStateOnWheel && m_game.GetState() != MB_Game.MB_GameState.MB_GameStateWait && m_game.GetState() != MB_Game.MB_GameState.MB_GameStatePreStart ) {
			// get components
			MB_Wall wall								= other.gameObject.GetComponent<MB_Wall>();
		
			// actions with walls
			if( wall != null ) {
				if( m_wall == null ) {
					// The first contact point's normal decides how GetJumpForce and
					// GetSlidingForce react.
					InitiateStateOnWall( wall, other.impactForceSum, other.contacts[0].normal );
				}
				else {
					// A new hit while already on a sliding wall reverses both stored x forces, so
					// the glide and the jump-off turn around.
					if( m_wall.m_type == MB_Wall.MB_WallType.MB_WallTypeSliding ) {
						m_wallForceSliding.x				= -m_wallForceSliding.x;
						m_wallForceCollision.x				= -m_wallForceCollision.x;
					}
				}
			}
		}
	}
	
	// set timer on wheel
	public void SetTimer( bool on, int val, Color color )
	{
		// Shows a digit from a ten-cell texture strip: the scale shows one tenth, and val 3 gives
		// offset 0.3.
		if( m_wheelTimer != null ) {
			// Kept upright whatever the character's rotation.
			m_wheelTimer.transform.up					= Vector3.up;
			m_wheelTimer.renderer.enabled				= on;
			m_wheelTimer.renderer.material.SetColor( "_Color", color );
			m_wheelTimer.renderer.material.SetTextureScale( "_MainTex", new Vector2( 0.1f, 1.0f ) );
			m_wheelTimer.renderer.material.SetTextureOffset( "_MainTex", new Vector2( val * 0.1f, 0.0f ) );
		}
	}
}
