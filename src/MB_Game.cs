/*
 * Runs one gameplay level as a state machine. Start finds the scene objects by name or type,
 * resets the run data and measures the course from a point above the water up to the finish. It
 * also localizes fonts and, on inverted levels, pairs up walls and numbers the wheels. Update
 * steps Wait, Start, Move, End and Results, or goes from Move to Void on inverted levels, and does
 * nothing while paused. At the midpoint of a fade, EnableGame destroys this object and the level
 * data and shows the results page, which is detached first so it survives. Run state lives in
 * MB_PersistentData.m_instance and is shared with the rest of the program.
 */
using UnityEngine;
using System.Collections.Generic;

public class MB_Game : MonoBehaviour
{
	/// <summary>
	/// Written only in the Start state while flashing is enabled; Clamp01 keeps it between 0 and 1.
	/// </summary>
	public float m_flashAlpha;

	private MB_GameState	m_state;				// Game state
	/// <summary>
	/// SetState sets this back to 0, and it advances only on unpaused frames; the End state uses it
	/// for its 3-second timeout.
	/// </summary>
	private float			m_stateTime;			// Time in a particular state

	/// <summary>
	/// While true, Update skips the timers and the whole state switch, and IsPlaying returns false.
	/// </summary>
	private bool			m_pause;				// Is game paused

	private GameObject 		m_background;			// Background object
	private GameObject 		m_city;					// City object
	private GameObject 		m_finish;				// Finish object

	private MB_Character	m_character;			// Character object
	private MB_Water		m_water;				// Water

	private MB_Game_Result	m_results;				// Result page
	/// <summary>
	/// The water position raised by 100 units; it is the zero point for GetProgression and
	/// m_distanceMax.
	/// </summary>
	private Vector3			m_originPosition;		// Progression origin
	/// <summary>
	/// On normal levels, falling to or below this height ends the run as a loss.
	/// </summary>
	private Vector3			m_startPosition;		// Start Position
	/// <summary>
	/// On normal levels, reaching this height wins; on inverted levels, reaching or going below it
	/// sends the game to Void.
	/// </summary>
	private Vector3			m_endPosition;			// End Position

	private MB_Game_Hud		m_hud;					// Hud

	private GameObject		m_data;					// Data Parent

	/// <summary>
	/// Seconds. The flash alpha stays 1 until the timer passes this value, then falls to 0 at twice
	/// this value. With .5, a timer of .75 gives 1 - (.25 / .5) = .5.
	/// </summary>
	public float			m_flashTimerMax = .500f;// Flasher cycle
	private float			m_flashTimer;
	private bool			m_flashEnabled;

	[HideInInspector]
	public bool[]			m_beurkOks;

	[HideInInspector]
	public int				m_berkNb = -1;

	[HideInInspector]
	public List<GameObject> m_beurkWalls;

	// MB_GameState
	public enum MB_GameState
	{
		MB_GameStateWait = 0,
		MB_GameStatePreStart,
		MB_GameStateStart,
		MB_GameStateMove,
		MB_GameStateEnd,
		MB_GameStateResults,							// Show Results
		MB_GameStateVoid								// Void
	};

	// Start
    public void Start()
	{
		// Start fetches leaderboard and movie data, then wires up the scene; the loading dialog
		// closes only after all setup.
		MB_PersistentData.m_instance.GetLeaderBoard().GetDBBestScores();
		
		// Trailer Movie
		MB_PersistentData.m_instance.GetEtCaetera().GetDBMovieUrl(MB_PersistentData.m_trailerMovie);
		MB_PersistentData.m_instance.GetEtCaetera().GetDBMovieUrl("");
		
		MB_PersistentData.m_instance.GetSwelen().Start();
		
		// Find background
		m_background = GameObject.Find("Background");
		// Sets the texture tiling to the object's local scale, so the texture repeats once per
		// unit of size.
		m_background.renderer.material.SetTextureScale("_MainTex", new Vector2(m_background.transform.localScale.x, m_background.transform.localScale.y));
		// Tints the background with the color of the current world.
		m_background.renderer.material.SetColor("_Color", MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_color);

		// Find City
		m_city = Utility_Misc.FindChildByName(GameObject.Find("Backgrounds").transform, "City");
		for (int i = 0; i < m_city.renderer.materials.Length; i++)
		{
			// Material i gets texture City_01_ plus i+1 in two digits, so the first material loads
			// City_01_01.
			m_city.renderer.materials[i].SetTexture("_MainTex", Resources.Load("Bitmaps/Countries/City_01_" + (i + 1).ToString("d2")) as Texture2D);
			// Only the first material is scaled vertically by 1920 over its texture height; the
			// rest stay at 1:1.
			m_city.renderer.materials[i].SetTextureScale("_MainTex", i > 0 ? Vector2.one : new Vector2(1, 1920 / m_city.renderer.materials[i].GetTexture("_MainTex").height));
		}

		// Find character (very expencive)
		m_character = (MB_Character)FindObjectOfType(typeof(MB_Character));
		
		// Find Water (very expensive)
		m_water = (MB_Water)FindObjectOfType(typeof(MB_Water));

		// Find Hud (expensive)
		m_hud = (MB_Game_Hud)FindObjectOfType(typeof(MB_Game_Hud));

		// Find results page (expensive)
		m_results = (MB_Game_Result)FindObjectOfType(typeof(MB_Game_Result));
		// The results page reuses the background texture.
		m_results.m_background = m_background.renderer.material.GetTexture("_MainTex") as Texture2D;

		// Find the data
		m_data = GameObject.Find("Data");

		// Restart current run
		MB_PersistentData.m_instance.ResetPlayingData();
		// Run data has just been reset, so the restart request is cleared.
		MB_PersistentData.m_instance.m_restart = false;

		// Find start position
		m_startPosition 						= GameObject.Find("Start").transform.position;

		// Progression origin
		m_originPosition						= m_water.transform.position;
		m_originPosition.y += 100;

		// Find Finish Position
		m_finish = GameObject.Find("Finish");
		m_endPosition = m_finish.transform.position;
		// Full course length, for example finish y 1100 minus origin y 100 gives 1000.
		MB_PersistentData.m_instance.m_playingData.m_distanceMax = m_endPosition.y - m_originPosition.y;

		// Set Result Page Status
		m_results.gameObject.active = false;

		// Reset Input Axes
		Input.ResetInputAxes();

		// Ajust the camera orthograpgic size to the resoltuion
		Camera.mainCamera.orthographicSize = (640.0f / Screen.width) * (Screen.height / 2);

        // Plays the world's track, named from the world index plus one in two digits; world 0
        // gives "World_01".
        MB_PersistentData.m_instance.PlaySound("World_" + (MB_PersistentData.m_instance.m_world + 1).ToString("d2"), false, false);

		// Tutorial
		if (MB_PersistentData.m_instance.GetTutorial().GetEnable() == true)
		{
			// With the tutorial on, it starts instead of the advertising.
			MB_PersistentData.m_instance.GetTutorial().SetTutorial(true, true);
		}
		else
		{
			MB_PersistentData.m_instance.SetAdvertising();
		}

		// Localize the font
		ResetLanguage();

		// Beurk Level
		if (MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_levelInverted == true)
		{
			// Walls named StandardValva under Data, sorted by name so consecutive entries pair up.
			m_beurkWalls = Utility_Misc.FindChildrenByName(GameObject.Find("Data").transform, "StandardValva");
			m_beurkWalls.Sort(delegate(GameObject p1, GameObject p2) 
			                  {
				return p1.name.CompareTo(p2.name); 
			}); 
			
			// One flag per pair; with an odd count, the last wall gets no flag.
			m_beurkOks = new bool[m_beurkWalls.Count / 2];

			// Valves named SteamValve, sorted by name, are numbered 0, 1, 2, … in that order.
			List<GameObject> wheels = Utility_Misc.FindChildrenByName(GameObject.Find("Data").transform, "SteamValve");
			wheels.Sort(delegate(GameObject p1, GameObject p2) 
			            {
				return p1.name.CompareTo(p2.name); 
			}); 
			
			for (int i=0; i<wheels.Count; i++)
			{
				wheels[i].GetComponent<MB_Wheel>().m_beurkIndex = ++m_berkNb;
			}
		}

		// Loading Exit
		MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogExit();
	}

	// Reset Language
	public void ResetLanguage()
	{
		// Reloads each HUD and tutorial font from Resources under its current name. Only _Ru and
		// _Ja load from a language subfolder; every other language, including _Us mapped to _En,
		// reloads the plain Fonts path.
		Debug.Log("reset language");

		string additiveString = string.Empty;
		// Never changes, so it adds no suffix to the font path.
		string additiveString2 = string.Empty;
		string langString = MB_PersistentData.m_instance.m_languages[MB_PersistentData.m_instance.m_player.m_language].m_language;
		if (langString == "_Us") langString = "_En";

		if (langString == "_Ru") additiveString = "Languages/_Ru/";
		if (langString == "_Ja") additiveString = "Languages/_Ja/";

		// Localize the font
		m_hud.m_style01.font = Resources.Load("Fonts/" + additiveString + m_hud.m_style01.font.name + additiveString2) as Font;
		m_hud.m_style02.font = Resources.Load("Fonts/" + additiveString + m_hud.m_style02.font.name + additiveString2) as Font;
		m_hud.m_style03.font = Resources.Load("Fonts/" + additiveString + m_hud.m_style03.font.name + additiveString2) as Font;
		
		// Localize the font
		MB_PersistentData.m_instance.GetTutorial().m_style01.font = Resources.Load("Fonts/" + additiveString + MB_PersistentData.m_instance.GetTutorial().m_style01.font.name + additiveString2) as Font;
		MB_PersistentData.m_instance.GetTutorial().m_style02.font = Resources.Load("Fonts/" + additiveString + MB_PersistentData.m_instance.GetTutorial().m_style02.font.name + additiveString2) as Font;

		
		// Frees the fonts that were replaced and are no longer referenced.
		Resources.UnloadUnusedAssets();
	}

	// Set Flash
	public void SetFlashEnable(bool enable)
	{
		m_flashEnabled = enable;
		// Resetting the timer restarts the flash at full alpha.
		m_flashTimer = 0;
	}

	// Walls Enable Collider
	public void WallsEnable(bool enable)
	{
		// Searches the whole scene on every call, so walls created later are included.
		MB_Wall[] walls = (MB_Wall[])FindObjectsOfType(typeof(MB_Wall));
		for (int i=0; i<walls.Length; i++)
		{
			walls[i].collider.enabled = enable;
		}
	}

	// GetState
	public MB_GameState GetState()
	{
		return m_state;
	}

	// SetState
	public void SetState(MB_GameState state)
	{
		m_state = state;
		// Every state change restarts the state timer, which drives the delays in Start and End.
		m_stateTime = 0;
	}

	// Enable objects
	public void EnableGame(bool game)
	{
		// Detaching first keeps the results page alive when this object is destroyed; it is shown
		// when game is false. Destroy takes effect at the end of the frame.
		m_results.transform.parent = null;
		m_results.gameObject.active = !game;
		Destroy(gameObject);
		Destroy(m_data);
	}

	// Is Playing
	public bool IsPlaying()
	{
		// True only in the Move state and while not paused.
		return (m_state == MB_GameState.MB_GameStateMove) && (!m_pause);
	}
	
	// GetPause
	public bool GetPause()
	{
		return m_pause;
	}

	// SetPause
	public void SetPause(bool val)
	{
		m_pause = val;
		
		// The character is paused too, and the input axes are reset so held input does not carry
		// over.
		m_character.SetCharacterOnPause(val);
		
		// Reset Input Axes
		Input.ResetInputAxes();
	}

	// GetProgression
	public float GetProgression(float y, bool inv)
	{
		// Example: origin y 100, end y 1100 and y 600 give 0.5. Below the origin gives 0 and past
		// the end gives 1; inv turns 0.2 into 0.8.
		float progression = Mathf.Clamp((y - m_originPosition.y) / (m_endPosition.y - m_originPosition.y), 0f, 1f);

		if (inv == true) progression = 1-progression;

		return progression;
	}

	// GetCharacter
	public MB_Character GetCharacter()
	{
		return m_character;
	}
	
	// GetWater
	public MB_Water GetWater()
	{
		return m_water;
	}

	// GetHUD
	public MB_Game_Hud GetHud()
	{
		return m_hud;
	}



	// Set the result page
	public void SetFinishLineAds()
	{
		// Without a results page there is nothing to fill.
		if (m_results == null) return;

		// Set the Swelen url
		if ((m_results.m_swelenUrl == null) || (m_results.m_swelenUrl.Length == 0))
		{
			// The URL is filled only while it is still empty.
			m_results.m_swelenUrl = MB_PersistentData.m_instance.GetSwelen().GetUrl();
		}

		// If there is no texture, try to acquire it
		if (m_results.m_swelenTexture == null)
		{

			// Get the texture
			m_results.m_swelenTexture = MB_PersistentData.m_instance.GetSwelen().GetTexture();

			// If found
			if (m_results.m_swelenTexture != null)
			{
				// Texture found: the finish banner shows it at 1:1, and each child is shown with
				// it repeated 32 times across.
				m_finish.renderer.material.SetTexture("_MainTex", m_results.m_swelenTexture);
				m_finish.renderer.material.SetTextureScale("_MainTex", Vector2.one);

				for (int i=0; i<m_finish.transform.GetChildCount(); i++)
				{
					m_finish.transform.GetChild(i).renderer.enabled = true;
					m_finish.transform.GetChild(i).renderer.material.SetTextureScale("_MainTex", new Vector2(32, 1));
				}
			}

			// If not found, change to side wheel
			else if (m_results.m_swelenFirst == true)
			{
				// No texture on the first attempt: the banner is retiled at 16×3 and its children
				// are hidden. The flag stops this fallback from repeating, while the texture fetch
				// is still retried on each later frame.
				m_finish.renderer.material.SetTextureScale("_MainTex", new Vector2(16, 3));

				for (int i=0; i<m_finish.transform.GetChildCount(); i++)
				{
					m_finish.transform.GetChild(i).renderer.enabled = false;
				}

				m_results.m_swelenFirst = false;
			}
		}
	}

	// Update
	public void Update()
	{
		// Show finish adds
		if (MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_levelInverted == false)
		{
			// Runs every frame on normal levels, even while paused.
			SetFinishLineAds();
		}

		// Game Update logic
		if (m_pause == false)
		{
			// Update state time
			m_stateTime += Time.deltaTime;

			// Flash timer
			if (m_flashEnabled == true)
			{
				// Advances only while flashing is enabled.
				m_flashTimer += Time.deltaTime;
			}

			switch (m_state)
			{
					
				
				/////////////////////////////////
				// GameStateWait
				case MB_GameState.MB_GameStateWait:
					
					// Wait holds until the tutorial is no longer enabled.
					if (MB_PersistentData.m_instance.GetTutorial().GetEnable() == false)
					{
						SetState(MB_GameState.MB_GameStateStart);
					}
					
					break;


					
					
				/////////////////////////////////
				// GameStateStart
				case MB_GameState.MB_GameStateStart:
					
					float startDelay = 0;
					// With startDelay at 0, m_stateTime is never below -1. "GO" is set and then cleared
					// in the same frame, and play starts on the first update of this state.
					if (m_stateTime < startDelay - 1) m_hud.SetMessage ("STAGE"); else m_hud.SetMessage ("GO");
					if (m_stateTime >= startDelay)
					{
						m_hud.SetMessage (string.Empty);
						
						SetState(MB_GameState.MB_GameStateMove);
						m_flashEnabled = false;
					}

					// Flash
					if (m_flashEnabled == true)
					{
						m_flashAlpha = Mathf.Clamp01(1 - ((m_flashTimer - m_flashTimerMax) / m_flashTimerMax));
					}
					
					break;
					
					
					
					
				/////////////////////////////////
				// GameStateMove
				case MB_GameState.MB_GameStateMove:
					

					// Run time counts only in the Move state and while unpaused.
					MB_PersistentData.m_instance.m_playingData.m_time += Time.deltaTime;

					if(MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_levelInverted == false)
					{
						// Normal level: reaching the finish wins, and sinking to the start height
						// loses; both go to End.
						if (m_character.transform.position.y >= m_endPosition.y)
						{
							MB_PersistentData.m_instance.m_playingData.m_win = true;
							
							SetState(MB_GameState.MB_GameStateEnd);
						}

						if (m_character.transform.position.y <= m_startPosition.y)
						{
							MB_PersistentData.m_instance.m_playingData.m_win = false;
							
							SetState(MB_GameState.MB_GameStateEnd);
						}
					}
					else
					{
						// Inverted level: reaching the end height starts a 0.4-second white fade
						// and moves to Void, which loads another scene.
						if (m_character.transform.position.y <= m_endPosition.y)
						{
							MB_PersistentData.m_instance.m_playingData.m_win = false;

							SetState(MB_GameState.MB_GameStateVoid);

							MB_PersistentData.m_instance.GetFade().SetState(MB_Fade.MB_FadeType.MB_FadeColor, true, Color.white, .4f);
						}
					}

					// Time and progression
					float progression = GetProgression(m_character.transform.position.y, false);
					// Keeps the best progression of the run, so it never goes down.
					if (MB_PersistentData.m_instance.m_playingData.m_progression < progression)
					{
						MB_PersistentData.m_instance.m_playingData.m_progression = progression;
					}



					// For each flagged pair, the even wall moves left and the odd wall moves right
					// at 100 units per second, stopping at -380 and 380. From -300, the left wall
					// reaches -380 in 0.8 s.
					for (int w=0; w<m_beurkOks.Length; w++)
					{
						if (m_beurkOks[w] == true)
						{
							Vector3 pos = m_beurkWalls[w*2].transform.localPosition;

							pos.x -= 100.0f * Time.deltaTime;
							if (pos.x < -380)
							{
								pos.x = -380;
							}
							
							m_beurkWalls[w*2].transform.localPosition = pos;
							
							pos = m_beurkWalls[w*2+1].transform.localPosition;
							pos.x += 100.0f * Time.deltaTime;
							if (pos.x > 380)
							{
								pos.x = 380;
							}
							
							m_beurkWalls[w*2+1].transform.localPosition = pos;
						}
					}
					
					break;

					
					
					
				/////////////////////////////////
				// GameStateEnd
				case MB_GameState.MB_GameStateEnd:
					
					// Highscore check
					if (MB_PersistentData.m_instance.GetPlayingTotalScore() > MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_score)
					{
						if (MB_PersistentData.m_instance.GetPlayingTotalScore() > MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_score)
						{
							// Marks a best score when the run total beats the level's stored
							// score; this runs on every End frame.
							MB_PersistentData.m_instance.m_playingData.m_scoreBest = true;
						}
					}

					// Wait for fade to start
					if (MB_PersistentData.m_instance.GetFade().GetState() == false)
					{
						// Once no fade is running, a win goes on at once, but a loss waits 3
						// seconds of state time.
						if ((MB_PersistentData.m_instance.m_playingData.m_win == true) || (m_stateTime >= 3))
						{
							// Save highest score
							if (MB_PersistentData.m_instance.m_world < (MB_PersistentData.m_instance.m_worlds.Length - 1))
								MB_PersistentData.m_instance.SavePlayingScore();
							
							// Close Tapjoy adds
							MB_PersistentData.m_instance.GetTapJoy().CloseAd();
							
							// Sound
							MB_PersistentData.m_instance.StopSound();

							// Starts the white fade whose midpoint opens the results below.
							MB_PersistentData.m_instance.GetFade().SetState(MB_Fade.MB_FadeType.MB_FadeColor, true, Color.white, .4f);
						}
					}
					
					// Show results screen
					if (MB_PersistentData.m_instance.GetFade().GetHalfWay() == true)
					{
						// At the fade's midpoint the game switches to Results, tears itself down
						// and starts the results page with the victory or game-over clip found by
						// child name.
						SetState(MB_GameState.MB_GameStateResults);
						
						EnableGame(false);
						m_results.InitResults();
						
						if (MB_PersistentData.m_instance.m_playingData.m_win == true)
							MB_PersistentData.m_instance.PlaySound(Utility_Misc.FindChildByName(m_results.transform, "Victory").GetComponent<AudioSource>(), true);
						else
							MB_PersistentData.m_instance.PlaySound(Utility_Misc.FindChildByName(m_results.transform, "GameOver").GetComponent<AudioSource>(), true);
					}
					
					break;
					
					
					
				/////////////////////////////////
				// GameStateResults
				case MB_GameState.MB_GameStateResults:
					
					
					// Nothing to do here; the results page handles this phase.
					break;


					
				/////////////////////////////////
				// GameStateVoid
				case MB_GameState.MB_GameStateVoid:
					
					// At the fade's midpoint, sets the first-time flag and the level menu state,
					// then loads the "FirstTime" scene.
					if (MB_PersistentData.m_instance.GetFade().GetHalfWay() == true)
					{
						MB_PersistentData.m_instance.m_firstTimeEnd = true;
						MB_PersistentData.m_instance.m_menuState = MB_Menu.MB_MenuState.MB_MenuStateLevel;
						MB_PersistentData.m_instance.LoadLevel("FirstTime", true);
					}
					
					break;


			}
		}
	}
}
