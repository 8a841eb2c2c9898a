/*
 * Drives the end-of-level results screen: it counts up coins, bonus and score, awards cups, lets
 * the player rename themselves, and offers exits to the shop, tutorial, replay, menu or next
 * level. InitResults copies the finished run out of MB_PersistentData into the m_display* fields,
 * and OnGUI draws from those copies each frame, so replay and the leaderboard use the level that
 * was just played even if shared state changes later. Update advances the shared timers that OnGUI
 * reads: the count-up clock, the blink angle, the achievement slide and the submitted-score fade.
 * Two overlays change the flow. The reward popup takes over both Update and OnGUI while it is
 * open. The treasure panel disables the rest of the GUI while it is shown. ExitResults saves
 * preferences and sends the player's scores to the leaderboard before most scene changes.
 */
using UnityEngine;
using System;

public class MB_Game_Result : MonoBehaviour 
{
	/// <summary>
	/// Passed to GUI.depth on every OnGUI call, which sets where this screen draws relative to
	/// other OnGUI scripts.
	/// </summary>
	public int			m_depth;
	public Texture2D	m_background;
	public Texture2D	m_shopCharacter;
	public Texture2D 	m_cupOffItem;
	public Texture2D 	m_cupOnItem;
	public Rect			m_backgroundChar;
	/// <summary>
	/// Target colour of the blink. m_color swings smoothly between white and this colour.
	/// </summary>
	public Color 		m_colorBlink = Color.white;
	
	public MB_Menu.MB_Menu_Texture m_backgroundScore;
	public MB_Menu.MB_Menu_Texture m_inputCenter;
	public Rect			m_inputName;
	public MB_Menu.MB_Menu_Texture m_inputArrow;
	public Rect			m_stamp;
	public Rect			m_worldRect;
	public Rect			m_levelComplete;
	public Rect			m_timeText;
	public Rect			m_time;
	public Rect			m_goalText;
	public Rect			m_goal;
	public Rect			m_coinsText;
	public Rect			m_coins;
	public Rect			m_scoreText;
	public Rect			m_score;
	public MB_Menu.MB_Menu_Texture m_table;
	public MB_Menu_Button	m_shop;
	public MB_Menu_Button	m_shopOver;
	public MB_Menu_Button	m_tutorialOver;
	public Rect			m_failedOver;
	
	public MB_Menu_Button	m_faceBook;
	public MB_Menu_Button	m_twitter;
	public MB_Menu_Button	m_pharmacy;
	public MB_Menu_Button	m_replay;
	public MB_Menu_Button	m_menu;
	public MB_Menu_Button	m_next;
	
	public Rect			m_replayOver;
	public Rect			m_menuOver;
	/// <summary>
	/// Three cup slots, all of which OnGUI indexes. Each slot is drawn with the off texture first,
	/// and the on texture is drawn over it when that cup is earned.
	/// </summary>
	public Rect[]		m_cups;
	public Rect			m_character;
	
	/// <summary>
	/// Count-up schedule in seconds since the screen started: coins fill until m_timers[0], bonus
	/// until m_timers[1], score until m_timers[2], and m_timers[3] is also read. The values need at
	/// least four entries and must increase, because each phase divides by the gap between
	/// neighbouring entries.
	/// </summary>
	public float[]		m_timers;
	private float			m_timer;
	private int			m_displayScore;
	private int			m_displayBonus;
	private int			m_displayCoins;
	private int			m_displayWorld;
	private int			m_displayLevel;
	/// <summary>
	/// Only ever set, once the score has finished counting and before m_timers[3].
	/// </summary>
	private bool			m_stampSoundPlayed;
	
	public MB_Menu.MB_Menu_Texture m_achievement;
	/// <summary>
	/// Seconds the achievement badge takes to slide in, and again to slide out.
	/// </summary>
	public float			m_achievementTimerMax;
	/// <summary>
	/// Seconds the badge holds still, and also the pause before the next badge starts, because the
	/// timer is reset to minus this value.
	/// </summary>
	public float			m_achievementTimerSleep;
	public Rect 			m_scoreSubmitted;
	/// <summary>
	/// Alpha change per second for the ping-pong fade of the submitted-score text and the
	/// best-score stamp.
	/// </summary>
	public float			m_scoreSubmittedSpeed;
	
	private GUIStyle		m_styleHud01;
	private GUIStyle 		m_styleHud02;
	private GUIStyle 		m_styleHud03;
	
	/// <summary>
	/// The four share strings start empty and are rebuilt by InitMessages. OnGUIPopup sends the
	/// Facebook and Twitter ones, and OnGUI passes the Twitter one to the social network display.
	/// </summary>
	private string 		m_faceBookMessage = string.Empty;
	private string 		m_faceBookAppName = string.Empty;
	private string 		m_faceBookCaption = string.Empty;
	private string 		m_twitterMessage = string.Empty;
	/// <summary>
	/// Stays empty here. While it is non-empty, OnGUI disables every button.
	/// </summary>
	private string			m_achieve = string.Empty;
	private float 			m_achievementTimer;
	private float 			m_achievementY;
	/// <summary>
	/// Position in the run's unlocked-achievement list of the badge being animated. A value of -1
	/// means no badge is left to show.
	/// </summary>
	private int 			m_achievementIndex;
	private float			m_scoreSubmittedAlpha;
	/// <summary>
	/// False while the alpha rises and true while it falls.
	/// </summary>
	private bool			m_scoreSubmittedAlphaWay;
	
	// Popup 
	public MB_Menu.MB_Menu_Texture	m_popupBackground;
	public Texture2D		m_popupTransparent;
	public MB_Menu_Button	m_popupOk;
	public Rect			m_popupTitle;
	public Rect			m_popupCoins;
	public MB_Menu.MB_Menu_Texture	m_popupCoinsIcon;
	public Rect			m_popupThanks;
	/// <summary>
	/// One row per button, spaced m_popupItemDeltaY apart. m_popupIcons01 needs at least as many
	/// entries, because each row reads its own icon.
	/// </summary>
	public MB_Menu_Button[]	m_popupButtons;
	public Texture2D[]		m_popupIcons01;
	public Texture2D		m_popupIcons02;
	public Rect			m_popupItemIcon01;
	public Rect			m_popupItemIcon02;
	public Rect			m_popupItemText01;
	public Rect			m_popupItemText02;
	public float			m_popupItemDeltaY;
	/// <summary>
	/// While true, Update only checks for rewards and OnGUI only draws the popup over the
	/// background.
	/// </summary>
	private bool			m_popupEnabled;
	/// <summary>
	/// Selects which thank-you text the popup shows (62 plus this value). A value of -1 hides it;
	/// otherwise it is the last row rewarded.
	/// </summary>
	private int			m_popupIndexBolts = -1;
	/// <summary>
	/// Per-row reward counters: 0 is Facebook, 1 is Twitter and 2 is the video. A row at zero can
	/// still be used. The video counter goes to 1 on click and to 2 once Update has paid its
	/// reward, so the reward is paid once.
	/// </summary>
	public int[]		m_popupIndexesNb;

	// Treasure 
	public MB_Menu.MB_Menu_Texture m_treasureBackground;
	public MB_Menu.MB_Menu_Texture m_treasureIcon;
	public MB_Menu_Button	m_treasureOk;
	public MB_Menu_Button	m_treasureNext;
	public Rect			m_treasureTitle;
	public Rect			m_treasureText01;
	public Rect			m_treasureText02;
	public Rect			m_treasureText03;
	public Rect			m_treasureText04;
	/// <summary>
	/// While true, the main GUI is drawn disabled and OnGUITreasure is drawn on top.
	/// </summary>
	private bool			m_treasureEnabled;
	
	// Swelen 
	public MB_Menu_Button m_buttonSwelen;
	public Color 		m_color01;
	public Color 		m_color02;
	public Color 		m_color03;
	public float 			m_colorSpeed;
	public float 			m_colorFactor;
	
	// Treasure 
	public Texture2D 	m_treasureOn;
	public Texture2D 	m_treasureOff;
	public Rect 		m_treasureRect;
	
	// Swelen 
	public String 		m_swelenUrl = string.Empty;
	public Texture2D 	m_swelenTexture = null;
	public Boolean 		m_swelenFirst = true;
	
	/// <summary>
	/// Win or lose art for the current character, loaded by InitResults and drawn behind
	/// everything, including the popup.
	/// </summary>
	private Texture2D 	m_characterWinLose;
	private Color 		m_color = Color.white;
	/// <summary>
	/// Blink phase in degrees, kept in the range [0, 360).
	/// </summary>
	private float 		m_angle;
	
	// Start is called once before the first execution of Update after the MonoBehaviour is created
	public void Start () 
	{
		// Borrows the three text styles from the HUD object in the scene, so one must exist when
		// Start runs. The styles are shared objects, so the alignment and word-wrap changes made
		// in this file affect the HUD too, which is why each change is undone right after use.
		MB_Game_Hud hud = FindObjectOfType(typeof(MB_Game_Hud)) as MB_Game_Hud;

		m_styleHud01 = hud.m_style01;
		m_styleHud02 = hud.m_style02;
		m_styleHud03 = hud.m_style03;
		
		// Seeds the shared name buffer with the stored name, so the name field in OnGUI starts
		// filled in.
		MB_PersistentData.m_instance.m_input = MB_PersistentData.m_instance.m_player.m_name;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// While the popup is open, only rewards are handled and Update returns early, so the
		// count-up, blink, badge and fade animations pause until it closes.
		if (m_popupEnabled)
		{
			// A flag raised by the social network after a successful post is cleared before the 5
			// coins are granted, so each success pays once. The save keeps the coins, and the
			// index selects the matching thank-you text.
			if (MB_PersistentData.m_instance.GetSocialNetwork().GetFaceBookPostSucceed())
			{
				MB_PersistentData.m_instance.GetSocialNetwork().SetFaceBookPostSucceed(false);
				MB_PersistentData.m_instance.m_player.m_coins += 5;
				MB_PersistentData.m_instance.SavePrefs(false);
				m_popupIndexBolts = 0;
				m_popupIndexesNb[m_popupIndexBolts]++;
			}
			if (MB_PersistentData.m_instance.GetSocialNetwork().GetTwitterPostSucceed())
			{
				MB_PersistentData.m_instance.GetSocialNetwork().SetTwitterPostSucceed(false);
				MB_PersistentData.m_instance.m_player.m_coins += 5;
				MB_PersistentData.m_instance.SavePrefs(false);
				m_popupIndexBolts = 1;
				m_popupIndexesNb[m_popupIndexBolts]++;
				
			}
			// The video row sets this counter to 1 when clicked. Here the 10 coins are paid and
			// the counter moves to 2, so this branch never fires again.
			if (m_popupIndexesNb[2] == 1)
			{
				MB_PersistentData.m_instance.m_player.m_coins += 10;
				MB_PersistentData.m_instance.SavePrefs(false);
				m_popupIndexBolts = 2;
				m_popupIndexesNb[m_popupIndexBolts]++;
			}
			return;
		}
	
		// Clock for the count-up in OnGUI. It does not advance while the popup is open.
		m_timer += Time.deltaTime;
		
		// For the color text blinking 
		m_angle += m_colorSpeed * Time.deltaTime;
		// Wrapping keeps the angle in [0, 360) whether m_colorSpeed is positive or negative.
		if (m_angle < 0)
			m_angle += 360;
		if (m_angle >= 360)
			m_angle -= 360;
		// Blends by sin(angle): at sin 1 this gives (b+w)/2+(w-b)/2 = white, and at sin -1 it
		// gives blink colour b. For example, b = red (1,0,0) at 270 degrees gives (1,0,0). Alpha
		// is forced back to 1 because the blend also mixes alpha.
		m_color = (m_colorBlink + Color.white) / 2.0f + Mathf.Sin(Mathf.Deg2Rad * m_angle) * (Color.white - m_colorBlink) / 2.0f;
		m_color.a = 1.0f;
		
		// Achievements
		if (m_achievementIndex >= 0)
		{
			// Looks up the achievement ID stored at this position in the unlocked list and takes
			// its image.
			m_achievement.m_texture = MB_PersistentData.m_instance.m_achievements[MB_PersistentData.m_instance.m_playingData.m_achievementsUnlocked[m_achievementIndex]].m_image;
			m_achievementTimer += Time.deltaTime;
			// Slide-in: the offset moves linearly from -height at timer 0 to position.y at
			// m_achievementTimerMax. For example, with height 100, y 20 and max 1, timer 0.5 gives
			// -100 + 0.5*120 = -40.
			if (m_achievementTimer <= m_achievementTimerMax)
				m_achievementY = -m_achievement.m_position.height + (m_achievementTimer * (m_achievement.m_position.y + m_achievement.m_position.height) / m_achievementTimerMax);
			else
			if (m_achievementTimer <= m_achievementTimerMax + m_achievementTimerSleep)
				m_achievementY = m_achievement.m_position.y;
			else
			{
				// Slide-out mirrors the slide-in, moving from position.y back toward -height over
				// another m_achievementTimerMax seconds.
				m_achievementY = m_achievement.m_position.y - ((m_achievementTimer - (m_achievementTimerMax + m_achievementTimerSleep)) * (m_achievement.m_position.y + m_achievement.m_position.height) / m_achievementTimerMax);
 				// When the slide-out ends, the next badge starts from -sleep. This gives a pause
 				// while the slide-in formula still places it above -height, off the top.
 				if (m_achievementTimer >= m_achievementTimerMax * 2 + m_achievementTimerSleep)
				{
					m_achievementTimer = -m_achievementTimerSleep;
					m_achievementIndex++;
					// Past the last unlocked achievement, the index becomes -1 and the texture is
					// cleared, so OnGUI stops drawing the badge.
					if (m_achievementIndex >= MB_PersistentData.m_instance.m_playingData.m_achievementsUnlockedNb)
					{
						m_achievementIndex = -1;
						m_achievement.m_texture = null;
					}
				}			
			}
		}
		
		// Score Submitted 
		if (!m_scoreSubmittedAlphaWay)
		{
			// Triangle wave between 0 and 1 at m_scoreSubmittedSpeed per second. Clamping at each
			// end flips the direction, so overshoot never builds up.
			m_scoreSubmittedAlpha += m_scoreSubmittedSpeed * Time.deltaTime;
			if (m_scoreSubmittedAlpha >= 1)
			{
				m_scoreSubmittedAlpha = 1;
				m_scoreSubmittedAlphaWay = true;
			}			
		}
		else		
		{
			m_scoreSubmittedAlpha -= m_scoreSubmittedSpeed * Time.deltaTime;
			if (m_scoreSubmittedAlpha <= 0)
			{
				m_scoreSubmittedAlpha = 0;
				m_scoreSubmittedAlphaWay = false;
			}
			
		}

	}
	
	/// <summary>
	/// Builds the Facebook and Twitter share strings from localised text IDs, the current playing
	/// score, the 1-based absolute level and global totals. It must run after m_displayWorld and
	/// m_displayLevel are set, and again whenever the player name changes, because the app-name
	/// string includes the name.
	/// </summary>
	public void InitMessages()
	{		
		m_faceBookMessage = 
			MB_PersistentData.m_instance.GetText(18) + " " + 
			MB_PersistentData.m_instance.GetPlayingTotalScore() + " " + 
			MB_PersistentData.m_instance.GetText(19) + " " + 
			MB_PersistentData.m_instance.GetText(20) + " " +
			(MB_PersistentData.m_instance.GetAbsoluteLevel(m_displayWorld, m_displayLevel) + 1) + " " + 
			MB_PersistentData.m_instance.GetText(21);
		
		// The achievement percentage is truncated to an integer: 7 unlocked out of 20 gives
		// (int)(700f/20) = 35.
		m_faceBookAppName = 
			MB_PersistentData.m_instance.m_player.m_name + " " + 
			MB_PersistentData.m_instance.GetText(22) + " " + 
			MB_PersistentData.m_instance.WorldGetGlobalScoreAll() + " " + 
			MB_PersistentData.m_instance.GetText(23) + " " + 
			((int)(MB_PersistentData.m_instance.GetAchievementsUnlockedNb() * 100f / MB_PersistentData.m_instance.m_achievements.Length)) + 
			MB_PersistentData.m_instance.GetText(24) + " (Android)";
		
		m_faceBookCaption = MB_PersistentData.m_instance.GetText(17);
		
		m_twitterMessage = 
			MB_PersistentData.m_instance.GetText(25) + " " + 
			MB_PersistentData.m_instance.GetPlayingTotalScore() + " " + 
			MB_PersistentData.m_instance.GetText(26) + " " + 
			MB_PersistentData.m_instance.GetText(20) + " " + 
			(MB_PersistentData.m_instance.GetAbsoluteLevel(m_displayWorld, m_displayLevel) + 1) + " " +
			MB_PersistentData.m_instance.GetText(27) + " " + 
			MB_PersistentData.m_instance.WorldGetGlobalScoreAll() + " " + 
			MB_PersistentData.m_instance.GetText(28);
	}
	
	/// <summary>
	/// Copies the finished run's results into the display fields that OnGUI and ExitResults read
	/// later, loads the character art, and chooses which overlays open. The popup and treasure
	/// panel can open only after a win.
	/// </summary>
	public void InitResults()
	{
		m_displayScore = MB_PersistentData.m_instance.GetPlayingScore();
		m_displayBonus = MB_PersistentData.m_instance.GetPlayingBonus();
		m_displayCoins = MB_PersistentData.m_instance.GetPlayingCoins();
		m_displayWorld = MB_PersistentData.m_instance.m_world;
		m_displayLevel = MB_PersistentData.m_instance.m_level;
		
		// Character Win Lose 
		string winLose = MB_PersistentData.m_instance.m_playingData.m_win ? "Win_" : "Lose_";
		// The character index is 0-based while the resource names are 1-based and two digits wide,
		// so index 0 loads "…Character_Win_01" or "…Character_Lose_01".
		m_characterWinLose = Resources.Load("Bitmaps/Characters/Character_" + winLose + (MB_PersistentData.m_instance.GetCharacter() + 1).ToString("d2")) as Texture2D;

		// Character Main
		m_shopCharacter = Resources.Load("Bitmaps/Characters/Character_Result_" + (MB_PersistentData.m_instance.GetCharacter() + 1).ToString("d2")) as Texture2D;
			
		// Achievement
		if (MB_PersistentData.m_instance.m_playingData.m_achievementsUnlockedNb > 0)
			m_achievementIndex = 0;
		else
			m_achievementIndex = -1;
		
		// Messages 
		InitMessages();
		
		// Shows Input Text only at WIN when enabled
		if (MB_PersistentData.m_instance.m_playingData.m_win)
		{
			// Asks the platform helper for a name only when GetFirstTimeInput reports it, and
			// prefills the current name.
			if (MB_PersistentData.m_instance.GetFirstTimeInput())
				MB_PersistentData.m_instance.GetEtCaetera().InputText(MB_PersistentData.m_instance.GetText(53), MB_PersistentData.m_instance.GetText(54), MB_PersistentData.m_instance.m_player.m_name);
			
			if (MB_PersistentData.m_instance.m_playingData.m_treasureFound)
				m_treasureEnabled = true;
			
			// The reward popup opens automatically only after world 0, level 1. Setting the
			// auto-video flag at once keeps it from opening automatically again.
			if (m_displayWorld == 0 && m_displayLevel == 1 && !MB_PersistentData.m_instance.GetAutoVideo())
			{
				m_popupEnabled = true;
				MB_PersistentData.m_instance.SetAutoVideo(true);
			}
			
		}
				
	}
	
	/// <summary>
	/// Saves preferences, then sends the player ID, name, global score and cup totals, per-world
	/// scores and the level just shown to the leaderboard. It is called before the scene loads from
	/// the treasure, shop, tutorial, replay, menu and direct next-level exits.
	/// </summary>
	public void ExitResults()
	{
		MB_PersistentData.m_instance.SavePrefs(false);		
		// Uses m_displayWorld and m_displayLevel, not the shared world and level, because the
		// treasure exit changes those just before this call.
		MB_PersistentData.m_instance.GetLeaderBoard().SendPlayer(MB_PersistentData.m_instance.m_player.m_id, 
		                                          MB_PersistentData.m_instance.m_player.m_name, 
		                                          MB_PersistentData.m_instance.WorldGetGlobalScoreAll(),
		                                          MB_PersistentData.m_instance.WorldGetglobalCupsAll(), 
		                                          MB_PersistentData.m_instance.WorldGetGlobalScoresWorlds(), 
		                                          m_displayWorld,
		                                          m_displayLevel);		
	}
	
	/// <summary>
	/// Draws the treasure panel over a full-screen dimmer. It offers a jump to world 5, level 0
	/// once IsSpecialLevelUnlocked reports true for the displayed world, and otherwise shows how
	/// many levels remain. OK only hides the panel.
	/// </summary>
	public void OnGUITreasure()
	{
		// Channels are given as 0–255 values divided by 255 to get Unity's 0–1 range.
		Color treasureColor = new Color(110.0f / 255, 35.0f / 255, 0.0f / 255);
		GUI.DrawTexture(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect), m_popupTransparent);
		
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_treasureBackground.m_position), m_treasureBackground.m_texture);
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_treasureIcon.m_position), m_treasureIcon.m_texture);
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_treasureTitle), MB_PersistentData.m_instance.GetText(105), m_styleHud01, false, 0, 0, treasureColor, Color.black, TextAnchor.MiddleCenter, Vector3.one);
		m_styleHud03.wordWrap = true;
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_treasureText01), MB_PersistentData.m_instance.GetText(106), m_styleHud03, false, 0, 0, Color.black, Color.black, TextAnchor.MiddleCenter, Vector3.one);
		m_styleHud03.wordWrap = false;
		// Shows the unlocked count out of the world's level count. For example, 7 out of 12 levels
		// reads "07 / 12".
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_treasureText02), MB_PersistentData.m_instance.GetSpecialLevelUnlocked(m_displayWorld).ToString("d2") + " / " + MB_PersistentData.m_instance.m_worlds[m_displayWorld].m_levels.Length, m_styleHud03, false, 0, 0, Color.black, Color.black, TextAnchor.MiddleRight, Vector3.one);
		if (MB_PersistentData.m_instance.IsSpecialLevelUnlocked(m_displayWorld))
		{
			// Unlocks world 5 and its first level before loading it, then calls ExitResults so
			// that save and leaderboard happen before the scene changes.
			if (m_treasureNext.GuiButton(Utility_Misc.UpdateDimension(m_treasureNext.m_position), MB_PersistentData.m_instance.GetText(109), m_treasureNext.m_style, false, m_styleHud01, false))
			{
				MB_PersistentData.m_instance.m_world = 5;
				MB_PersistentData.m_instance.m_level = 0;
				MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_locked = false;
				MB_PersistentData.m_instance.m_worlds[MB_PersistentData.m_instance.m_world].m_levels[MB_PersistentData.m_instance.m_level].m_locked = false;
				ExitResults();
				MB_PersistentData.m_instance.LoadLevel(MB_PersistentData.m_instance.m_world, MB_PersistentData.m_instance.m_level);
			}
		}
		else
		{
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_treasureText03), MB_PersistentData.m_instance.GetText(107), m_styleHud03, false, 0, 0, Color.black, Color.black, TextAnchor.MiddleCenter, Vector3.one);
			// The remaining count is the level count minus the unlocked count, so 12 and 7 give "5
			// " followed by text 108.
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_treasureText04), (MB_PersistentData.m_instance.m_worlds[m_displayWorld].m_levels.Length - MB_PersistentData.m_instance.GetSpecialLevelUnlocked(m_displayWorld)) + " " + MB_PersistentData.m_instance.GetText(108), m_styleHud03, false, 0, 0, Color.black, Color.black, TextAnchor.MiddleCenter, Vector3.one);
		}
		// Clearing the flag re-enables the main GUI on the next OnGUI call.
		if (m_treasureOk.GuiButton(Utility_Misc.UpdateDimension(m_treasureOk.m_position), string.Empty, m_treasureOk.m_style, false, m_styleHud01, false))
		{
			m_treasureEnabled = false;
		}
	}
	
	/// <summary>
	/// Draws the reward popup: one row for each of Facebook, Twitter and the video, then the coin
	/// total, an optional thank-you line and an OK button. Coins are never granted here. Clicks
	/// start a share or the video, and Update pays out once the result comes back.
	/// </summary>
	public void OnGUIPopup()
	{
		// Colors for the texts 
		Color colorTitle = new Color(100.0f / 256, 35.0f / 256, 8.0f / 256);
		Color colorRowDisabled = Color.gray;
		Color colorRowText = Color.black;
		Color colorRowReward = new Color(0.0f, 0.7f, 0.0f);
		
		// Popup background turns
		GUI.DrawTexture(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect), m_popupTransparent);
		
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_popupBackground.m_position), m_popupBackground.m_texture);
		
		// Background title
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_popupTitle), MB_PersistentData.m_instance.GetText(61), m_styleHud02, false, 0, 0, colorTitle, Color.black, TextAnchor.MiddleCenter, Vector3.one * 0.8f);
		
		// Background buttons
		for(int i = 0; i < m_popupButtons.Length; i++)
		{
			// Each row's button rect is the first button's rect moved down by i rows, so only the
			// first entry's position matters.
			Rect r = m_popupButtons[0].m_position;
			r.y += i * m_popupItemDeltaY;
			
			// Actions 
			bool rowEnabled = true;
			// Each button is drawn every frame. A click acts only while its row is still open, and
			// a row is greyed once it is unavailable or already rewarded. Rows with index 3 or
			// higher have no action and stay enabled.
			switch(i)
			{
			// The share starts only if Facebook is not logged in and no Facebook reward has been
			// paid yet. The same two conditions grey the row.
			case 0:
			// Facebook 
				if (m_popupButtons[i].GuiButton(Utility_Misc.UpdateDimension(r), string.Empty, m_popupButtons[i].m_style, false, null, false)
				    && !MB_PersistentData.m_instance.GetSocialNetwork().IsLoginFaceBook() && m_popupIndexesNb[0] == 0)
				{
					MB_PersistentData.m_instance.GetSocialNetwork().FacebookShare(m_faceBookMessage, m_faceBookAppName, m_faceBookCaption, false);
				}
				else
					if (MB_PersistentData.m_instance.GetSocialNetwork().IsLoginFaceBook() || m_popupIndexesNb[0] > 0)
						rowEnabled = false;
				break;
			// Same rule as Facebook, using the Twitter login state and counter 1.
			case 1:
			// Twitter 
				if (m_popupButtons[i].GuiButton(Utility_Misc.UpdateDimension(r), string.Empty, m_popupButtons[i].m_style, false, null, false)
				    && !MB_PersistentData.m_instance.GetSocialNetwork().IsLoginTwitter() && m_popupIndexesNb[1] == 0)
				{
					MB_PersistentData.m_instance.GetSocialNetwork().TwitterShare(m_twitterMessage);
				}
				else
					if (MB_PersistentData.m_instance.GetSocialNetwork().IsLoginTwitter() || m_popupIndexesNb[1] > 0)
						rowEnabled = false;
				break;
			// The video can start only once and only when a movie URL exists. An empty URL greys
			// the row.
			case 2:
			// Video 
				if (m_popupButtons[i].GuiButton(Utility_Misc.UpdateDimension(r), string.Empty, m_popupButtons[i].m_style, false, null, false)
				    && m_popupIndexesNb[2] == 0 && MB_PersistentData.m_instance.GetEtCaetera().GetMovieURL().Length > 0)
				{
					MB_PersistentData.m_instance.GetEtCaetera().PlayMovieURL(false);
					// Moves the counter to 1 straight away, so the row greys and Update pays the
					// video reward on its next frame.
					m_popupIndexesNb[2]++;
				}
				else
					if (m_popupIndexesNb[2] > 0 || MB_PersistentData.m_instance.GetEtCaetera().GetMovieURL().Length == 0)
						rowEnabled = false;
				break;
			}
			
			// Item Icon 01 
			r = m_popupItemIcon01;
			r.y += i * m_popupItemDeltaY;
			// Every row uses its own icon from m_popupIcons01 and the shared m_popupIcons02.
			GUI.DrawTexture(Utility_Misc.UpdateDimension(r), m_popupIcons01[i]);
			
			// Item Icon 02 
			r = m_popupItemIcon02;
			r.y += i * m_popupItemDeltaY;
			GUI.DrawTexture(Utility_Misc.UpdateDimension(r), m_popupIcons02);
			
			// Item Text 01 
			r = m_popupItemText01;
			r.y += i * m_popupItemDeltaY;
			// Row labels come from text IDs 65+i and reward texts from 68+i, so rows 0–2 read
			// 65–67 and 68–70.
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(r), MB_PersistentData.m_instance.GetText(65 + i), m_styleHud01, false, 0, 0, rowEnabled ? colorRowText : colorRowDisabled, Color.black, TextAnchor.MiddleLeft, Vector3.one);
			
			// Item Text 02 
			r = m_popupItemText02;
			r.y += i * m_popupItemDeltaY;
			// Reward text is drawn green with a 2-pixel shadow while the row is enabled. When
			// disabled it is grey with no shadow.
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(r), MB_PersistentData.m_instance.GetText(68 + i), m_styleHud01, rowEnabled, 2, 2, rowEnabled ? colorRowReward : colorRowDisabled, Color.black, TextAnchor.MiddleLeft, Vector3.one);
		}
		
		// Coins 
		Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_popupCoins), string.Empty + MB_PersistentData.m_instance.m_player.m_coins, m_styleHud02, false, 0, 0, colorTitle, Color.black, TextAnchor.MiddleRight, Vector3.one);
		// The coin total is read live, so a reward paid in Update appears on the next frame.
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_popupCoinsIcon.m_position), m_popupCoinsIcon.m_texture);
		
		// Item Thank you
		if (m_popupIndexBolts >= 0)
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_popupThanks), MB_PersistentData.m_instance.GetText(62 + m_popupIndexBolts), m_styleHud01, false, 0, 0, colorTitle, Color.black, TextAnchor.MiddleCenter, Vector3.one);
		
		// OK Button
		if (m_popupOk.GuiButton(Utility_Misc.UpdateDimension(m_popupOk.m_position), string.Empty, m_popupOk.m_style, false, null, false))
		{
			// Closing the popup also clears the thank-you line. The counters are kept, so rows
			// already used stay greyed if the popup is reopened.
			m_popupEnabled = false;
			m_popupIndexBolts = -1;
		}
	}
	
	public void OnGUI () 
	{
		// We have to do the new rect each time as UpdateDimension also computes the screen's size 
		Rect frame;
		// Rects are passed through UpdateDimension each frame rather than cached.
		frame = new Rect();
		TextAnchor savedAlignment = m_styleHud02.alignment;
		bool buttonsEnabled;
		
		// Timer & Counter 
		int scoreDisplayed = 0;
		int bonusDisplayed = 0;
		int scoreDisplayedTotal = 0;
		int coinsDisplayed = 0;
		// Values are green-style on a win and red on a loss.
		Color valueColor = MB_PersistentData.m_instance.m_playingData.m_win ? m_color02 : Color.red;
		
		GUI.depth = m_depth;
		
		// Staged count-up: coins rise from 0 to the real value before m_timers[0], then bonus
		// before m_timers[1], then score before m_timers[2]. Each phase shows 0 until it starts
		// and the full value once it ends.
		if (m_timer < m_timers[0])
		{
			// With coins 40, m_timers[0] 1 and m_timer 0.25: 40 - (int)(40*0.75/1) = 40 - 30 = 10.
			coinsDisplayed = m_displayCoins - ((int)((m_displayCoins) * (m_timers[0] - m_timer) / m_timers[0]));
		}
		else
		{
			coinsDisplayed = m_displayCoins;
			if (m_timer < m_timers[1])
			{
				// Same interpolation over the second window. With bonus 200, timers 1 and 3 and
				// m_timer 2: 200 - (int)(200*1/2) = 100.
				bonusDisplayed = m_displayBonus - ((int)((m_displayBonus) * (m_timers[1] - m_timer) / (m_timers[1] - m_timers[0])));
			}
			else
			{
				bonusDisplayed = m_displayBonus;
				if (m_timer < m_timers[2])
				{
					scoreDisplayed = m_displayScore - ((int)((m_displayScore) * (m_timers[2] - m_timer) / (m_timers[2] - m_timers[1])));
				}
				else
				{
					scoreDisplayed = m_displayScore;
					if (m_timer < m_timers[3] && !m_stampSoundPlayed)
						m_stampSoundPlayed = true;
				}
			}
			
		}
		// The displayed total is the animated score plus the animated bonus, so it finishes at
		// score plus bonus.
		scoreDisplayedTotal = scoreDisplayed + bonusDisplayed;
		
		// Buttons take !buttonsEnabled as their disabled flag, so they are inert while the Twitter dialog
		// is open or an achievement message is set.
		buttonsEnabled = !MB_PersistentData.m_instance.GetSocialNetwork().GetTwitterDialog() && (m_achieve.Length == 0);
		
		// Background 
		GUI.DrawTexture(Utility_Misc.UpdateDimension(Utility_Misc.m_screenRect), m_background);
		
		// Character Win Lose 
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_backgroundChar), m_characterWinLose);
		
		// Popup display 
		if (m_popupEnabled)
		{
			// The popup replaces the rest of the screen: only the background and character art
			// drawn above remain behind it.
			OnGUIPopup();
			return;
		}
			
		
		// While the treasure panel is open, everything drawn up to the reset near the end is
		// disabled. The panel itself is drawn after that reset, so it stays usable.
		UnityEngine.GUI.enabled = !m_treasureEnabled;
		
		GUI.DrawTexture(Utility_Misc.UpdateDimension(m_table.m_position), m_table.m_texture);

		if (MB_PersistentData.m_instance.m_playingData.m_win)
		{
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_backgroundScore.m_position), m_backgroundScore.m_texture);
			
			// Title 
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_worldRect), MB_PersistentData.m_instance.GetText(4) + " " + (MB_PersistentData.m_instance.GetAbsoluteLevel(m_displayWorld, m_displayLevel) + 1), m_styleHud02, true, 2, 2, m_color01, Color.black, TextAnchor.MiddleLeft, Vector3.one * 1.5f);
			
			// Player name input
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_inputCenter.m_position), m_inputCenter.m_texture);
			// The shared style's alignment is changed for the input and restored from savedAlignment just
			// after.
			m_styleHud02.alignment = TextAnchor.MiddleCenter;
			// The name is drawn as text first, and then a text field with a transparent style
			// colour is placed over it to handle editing.
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_inputName), MB_PersistentData.m_instance.m_input.ToUpper(), m_styleHud01, true, 1, 1, new Color(0,0,0,0), Color.black, TextAnchor.MiddleCenter, Vector3.one);
			// Input is uppercased, filtered by SetValidAlphaNumeric and capped at
			// m_playerNameMaxSize. The Remove below cuts anything the filter leaves longer than
			// the cap.
			MB_PersistentData.m_instance.m_input = Utility_Misc.SetValidAlphaNumeric(GUI.TextField(Utility_Misc.UpdateDimension(m_inputName), MB_PersistentData.m_instance.m_input.ToUpper(), MB_PersistentData.m_instance.m_playerNameMaxSize, m_styleHud01));
			if (MB_PersistentData.m_instance.m_input.Length > MB_PersistentData.m_instance.m_playerNameMaxSize)
				MB_PersistentData.m_instance.m_input = MB_PersistentData.m_instance.m_input.Remove(MB_PersistentData.m_instance.m_playerNameMaxSize);
			m_styleHud02.alignment = savedAlignment;
			// An empty field never replaces the stored name. Any other change updates the name and
			// rebuilds the share strings that contain it.
			if (MB_PersistentData.m_instance.m_input != MB_PersistentData.m_instance.m_player.m_name)
				if (MB_PersistentData.m_instance.m_input.Length > 0)
				{
					MB_PersistentData.m_instance.m_player.m_name = MB_PersistentData.m_instance.m_input;
					InitMessages();
				}
			
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_inputArrow.m_position), m_inputArrow.m_texture);
			
			// Integer coin goal: a percentage of the level's star count. For example, 80% of 25
			// gives 80*25/100 = 20. With fewer stars the result rounds down, possibly to 0.
			int coinsGoal = MB_PersistentData.m_instance.m_worlds[m_displayWorld].m_percentCups[2] 
				* MB_PersistentData.m_instance.m_worlds[m_displayWorld].m_levels[m_displayLevel].m_starsNb 
				/ 100;
			
			// Complete
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_levelComplete), MB_PersistentData.m_instance.GetText(10), m_styleHud01, true, 2, 2, m_color01, Color.black, TextAnchor.MiddleLeft, Vector3.one);
			
			// Time
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_timeText), MB_PersistentData.m_instance.GetText(11), m_styleHud01, true, 2, 2, m_color01, Color.black, TextAnchor.MiddleLeft, Vector3.one);
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_time), MB_PersistentData.m_instance.m_playingData.m_win ? Utility_Misc.ConvertTimeString(MB_PersistentData.m_instance.m_playingData.m_time, true) : "--:--:---", m_styleHud01, true, 2, 2, valueColor, Color.black, TextAnchor.MiddleLeft, Vector3.one);
			
			// Goal 
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_goalText), MB_PersistentData.m_instance.GetText(12), m_styleHud01, true, 2, 2, m_color01, Color.black, TextAnchor.MiddleLeft, Vector3.one);
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_goal), Utility_Misc.ConvertTimeString(MB_PersistentData.m_instance.m_worlds[m_displayWorld].m_levels[m_displayLevel].m_timeMax, true), m_styleHud01, true, 2, 2, Color.white, Color.black, TextAnchor.MiddleLeft, Vector3.one);
			
			// Coins 
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_coinsText), MB_PersistentData.m_instance.GetText(13), m_styleHud01, true, 2, 2, m_color01, Color.black, TextAnchor.MiddleLeft, Vector3.one);
			// Shows the animated coin count against the goal, for example "10/20" partway through.
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_coins), coinsDisplayed + "/" + coinsGoal, m_styleHud01, true, 2, 2, valueColor, Color.black, TextAnchor.MiddleLeft, Vector3.one);
			
			// Score 
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_scoreText), MB_PersistentData.m_instance.GetText(14), m_styleHud02, true, 2, 2, m_color01, Color.black, TextAnchor.MiddleLeft, Vector3.one);
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_score), "" + scoreDisplayedTotal, m_styleHud02, true, 2, 2, valueColor, Color.black, TextAnchor.MiddleRight, Vector3.one);
			
			// Treasure 
			if (m_displayWorld == MB_PersistentData.m_instance.m_worlds.Length - 2)
				GUI.DrawTexture(Utility_Misc.UpdateDimension(m_treasureRect), MB_PersistentData.m_instance.m_worlds[m_displayWorld].m_levels[m_displayLevel].m_treasureFound ? m_treasureOn : m_treasureOff);
			
			// The stamp pulses with alpha sin(m_scoreSubmittedAlpha). Because the alpha stays in
			// 0..1, the stamp peaks at sin(1), about 0.84, and never becomes fully opaque.
			if (MB_PersistentData.m_instance.m_playingData.m_scoreBest)
				Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_stamp), MB_PersistentData.m_instance.GetText(55), m_styleHud01, true, 2, 2, new Color(m_color03.r, m_color03.g, m_color03.b, Mathf.Sin(m_scoreSubmittedAlpha)), new Color(0, 0, 0, Mathf.Sin(m_scoreSubmittedAlpha)), TextAnchor.MiddleLeft, Vector3.one * 0.7f);
			
			// All three cups are first drawn unearned. Earned cups are then drawn over them with
			// the on texture.
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_cups[0]), m_cupOffItem);
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_cups[1]), m_cupOffItem);
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_cups[2]), m_cupOffItem);
			
			if (MB_PersistentData.m_instance.m_playingData.m_win)
			{
				GUI.DrawTexture(Utility_Misc.UpdateDimension(m_cups[0]), m_cupOnItem);
				// Second cup: finishing time at or under the level's m_timeMax. Third cup: the
				// full collected coins, not the animated count, reaching coinsGoal.
				if (MB_PersistentData.m_instance.m_playingData.m_time <= MB_PersistentData.m_instance.m_worlds[m_displayWorld].m_levels[m_displayLevel].m_timeMax)
					GUI.DrawTexture(Utility_Misc.UpdateDimension(m_cups[1]), m_cupOnItem);
				
				if (m_displayCoins >= coinsGoal)
					GUI.DrawTexture(Utility_Misc.UpdateDimension(m_cups[2]), m_cupOnItem);
			}
			
			
			
		}
	
		
		
		
		// While something can be bought, the shop button blinks with the m_color tint. GUI.color
		// is reset to white after it, so nothing else is tinted.
		if (MB_PersistentData.m_instance.SomethingToBuy()) 
			UnityEngine.GUI.color = m_color;
		
		// Only one shop button is tested: m_shop after a win and m_shopOver after a loss. The &&
		// short-circuit skips drawing the other one.
		if ((MB_PersistentData.m_instance.m_playingData.m_win && m_shop.GuiButton(Utility_Misc.UpdateDimension(m_shop.m_position), string.Empty, m_shop.m_style, !buttonsEnabled, null, false)) || 
		    (!MB_PersistentData.m_instance.m_playingData.m_win && m_shopOver.GuiButton(Utility_Misc.UpdateDimension(m_shopOver.m_position), string.Empty, m_shopOver.m_style, !buttonsEnabled, null, false)))
		{
			ExitResults();
			MB_PersistentData.m_instance.m_menuState = MB_Menu.MB_MenuState.MB_MenuStateStore;
			MB_PersistentData.m_instance.LoadLevel("Menus", true);
		}
		UnityEngine.GUI.color = Color.white;
		
		
		
		// Lose 
		if (!MB_PersistentData.m_instance.m_playingData.m_win)
		{
			// In case of failure you can go shopping, retry or menu
			if (m_tutorialOver.GuiButton(Utility_Misc.UpdateDimension(m_tutorialOver.m_position), string.Empty, m_tutorialOver.m_style, !buttonsEnabled, null, false))
			{
				ExitResults();
				MB_PersistentData.m_instance.LoadLevel("Tutorials", true);
			}
			// Word wrap is turned on only for the failure text and switched off again, because the
			// style is shared.
			m_styleHud02.wordWrap = true;
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_failedOver), MB_PersistentData.m_instance.GetText(56), m_styleHud02, true, 2, 2, m_color01, Color.black, TextAnchor.MiddleCenter, Vector3.one);
			m_styleHud02.wordWrap = false;
			
		}
		
		// Win 
		if (MB_PersistentData.m_instance.m_playingData.m_win)
		{
			// In case of win you can go shopping, coins, watch video, replay, menu or next one 
			GUI.DrawTexture(Utility_Misc.UpdateDimension(m_character), m_shopCharacter);
			// Reopens the reward popup on demand. Counters already used keep their rows greyed.
			if (m_pharmacy.GuiButton(Utility_Misc.UpdateDimension(m_pharmacy.m_position), string.Empty, m_pharmacy.m_style, !buttonsEnabled, null, false))
			{
				m_popupEnabled = true;
			}
		}
		
		// Lose or Win for replay and menu 
		if (m_replay.GuiButton(Utility_Misc.UpdateDimension(MB_PersistentData.m_instance.m_playingData.m_win ? m_replay.m_position : m_replayOver), string.Empty, m_replay.m_style, !buttonsEnabled, null, false))
		{
			// Replays the level that was just shown, using the saved display world and level.
			ExitResults();
			MB_PersistentData.m_instance.LoadLevel(m_displayWorld, m_displayLevel);
		}
		if (m_menu.GuiButton(Utility_Misc.UpdateDimension(MB_PersistentData.m_instance.m_playingData.m_win ? m_menu.m_position : m_menuOver), string.Empty, m_menu.m_style, !buttonsEnabled, null, false))
		{
			ExitResults();
			MB_PersistentData.m_instance.m_menuState = MB_Menu.MB_MenuState.MB_MenuStateLevel;
			MB_PersistentData.m_instance.LoadLevel("Menus", true);
		}
		// Win only 
		if (MB_PersistentData.m_instance.m_playingData.m_win)
		{
			// The next world and level start from the current one, and GetNextWorldLevel moves
			// them forward by reference.
			int worldNext = MB_PersistentData.m_instance.m_world;
			int levelNext = MB_PersistentData.m_instance.m_level;
			
			MB_PersistentData.m_instance.GetNextWorldLevel(ref worldNext, ref levelNext);
			if (m_next.GuiButton(Utility_Misc.UpdateDimension(m_next.m_position), string.Empty, m_next.m_style, !buttonsEnabled, null, false))
			{
				// The main camera is switched off before either path loads a scene.
				Camera.mainCamera.gameObject.active=false;
				// Otherwise the selected level is displayed in the menu 
				if (((worldNext < MB_PersistentData.m_instance.m_worlds.Length && !MB_PersistentData.m_instance.m_worlds[worldNext].m_levels[levelNext].m_locked) || (worldNext == MB_PersistentData.m_instance.m_worlds.Length))
				    && (worldNext != 5 || !MB_PersistentData.m_instance.m_worlds[1].m_locked))
				{
					ExitResults();
					MB_PersistentData.m_instance.LoadLevel(worldNext, levelNext);
				}
				else
				{
					// Unique case 
					if (worldNext == 1)
						MB_PersistentData.m_instance.GetEtCaetera().PlayMovieURL(true);
					// Loads directly when the next level is unlocked, or when worldNext equals the
					// world count. In that case the && short-circuit avoids indexing past the
					// array. World 5 also requires world 1 to be unlocked. Otherwise the code
					// falls back to the level menu, and a world-5 target with world 1 still locked
					// is redirected to world 1, level 0.
					if (worldNext == 5 && MB_PersistentData.m_instance.m_worlds[1].m_locked)
					{
						worldNext = 1;
						levelNext = 0;
					}
					// The menu opens on the level screen with the chosen world and level, and
					// m_popupWorld is raised before loading.
					MB_PersistentData.m_instance.m_menuState = MB_Menu.MB_MenuState.MB_MenuStateLevel;
					MB_PersistentData.m_instance.m_world = worldNext;
					MB_PersistentData.m_instance.m_level = levelNext;
					MB_PersistentData.m_instance.m_popupWorld = true;
					MB_PersistentData.m_instance.LoadLevel("Menus", true);
				}
			}
		}	
		
		// Display various information
		frame = m_achievement.m_position;
		// The badge is drawn at its configured position plus the vertical offset animated in
		// Update. No texture is assigned once the list is exhausted, so nothing is drawn.
		frame.y += m_achievementY;
		if (m_achievement.m_texture != null)
			GUI.DrawTexture(Utility_Misc.UpdateDimension(frame), m_achievement.m_texture);
		
		// Display score submitted 
		if (MB_PersistentData.m_instance.m_playingData.m_win && MB_PersistentData.m_instance.GetLeaderBoard().GetSentScoreOk() != MB_LeaderBoard.MB_ScoreAck.MB_ScoreAck_None)
		{
			// Adds the rank gain only when it is positive. For example, a delta of 3 appends " +3
			// " and text 74.
			string text = MB_PersistentData.m_instance.GetText(15) + (MB_PersistentData.m_instance.GetLeaderBoard().GetRankDelta() > 0 ? " +" + MB_PersistentData.m_instance.GetLeaderBoard().GetRankDelta() + " " + MB_PersistentData.m_instance.GetText(74) : string.Empty);
			Utility_Misc.DrawText(Utility_Misc.UpdateDimension(m_scoreSubmitted), text, m_styleHud01, true, 2, 2, new Color(1, 1, 1, Mathf.Sin(m_scoreSubmittedAlpha)), new Color(0, 0, 0, Mathf.Sin(m_scoreSubmittedAlpha)), TextAnchor.MiddleRight, Vector3.one * 0.8f);
		}
		
		// The image button appears only when both its texture and a non-empty URL are set. The
		// texture is reassigned to the style's normal and active backgrounds every frame before
		// drawing.
		if (m_swelenTexture != null && m_swelenUrl != null && m_swelenUrl.Length > 0)
		{
			m_buttonSwelen.m_style.active.background = m_swelenTexture;
			m_buttonSwelen.m_style.normal.background = m_swelenTexture;
			if (m_buttonSwelen.GuiButton(Utility_Misc.UpdateDimension(m_buttonSwelen.m_position), string.Empty, m_buttonSwelen.m_style, !buttonsEnabled, null, false))
			{
				Application.OpenURL(m_swelenUrl);
			}
		}
			
		// Re-enables the GUI for the treasure panel and the social network overlay that follow.
		UnityEngine.GUI.enabled = true;
		
		if (m_treasureEnabled)
		{
			OnGUITreasure();
		}
		
		// Drawn last so the social network overlay sits above everything else on this screen.
		MB_PersistentData.m_instance.GetSocialNetwork().OnGUIDisplay(m_styleHud02, m_twitterMessage);
	}
	
}
