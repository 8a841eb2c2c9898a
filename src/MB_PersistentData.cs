using System;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;

public class MB_PersistentData : MonoBehaviour
{
	// Static pointer to the Instance (the Singleton)
	
	public static MB_PersistentData m_instance;

	public string m_version = "Version 1.00";

	public MB_Menu.MB_MenuState m_menuState = MB_Menu.MB_MenuState.MB_MenuStateMain;
		
	public MB_PlayerData m_player = new MB_PlayerData();
	public MB_Settings m_settings = new MB_Settings();
	public MB_PlayLevelData m_playingData = new MB_PlayLevelData();

	public int[] m_wheelSpeedBySize;
	public int[] m_wheelLifeBySize;

	[System.Serializable]
	public class MB_Settings 
	{
		public bool m_sound = true;
		public bool m_soundFx = true;
	};
	
	[System.Serializable]
	public class MB_Achievement
	{
		public int m_nameIndex = 0;
		public int m_descriptionIndex = 0;
		public string m_name = "";
		public string m_description = "";
		public float m_points = 0.0f;
		public Texture2D m_image = null;
		public bool m_special = false;
	};

	public MB_PlayerDataWorld[] m_worlds;

	public MB_Achievement[] m_achievements;
	public int[]			m_achievementsSort;
	
	[System.Serializable]
	public class MB_PlayerDataLevel
	{
		public int m_starsNb = 0;

		public float m_timeMax = 0.0f;
		public float m_timeObtavoMax = 0.0f;
		public bool m_levelInverted = false; 

		[HideInInspector] 
		public bool m_locked;
		[HideInInspector] 
		public int m_stars = 0;
		[HideInInspector] 
		public float m_time = 0.0f;
		[HideInInspector] 
		public int m_score = 0;
		[HideInInspector] 
		public bool m_cup = false;
		[HideInInspector] 
		public int m_scoreBest = 0;
		[HideInInspector] 
		public string m_nameBest = "";
		[HideInInspector] 
		public bool m_treasureFound = false;
	};

	[System.Serializable]
	public class MB_PlayerDataWorld
	{
		public MB_PlayerDataLevel[] m_levels;

		public int[] m_percentCups;

		public int m_cupsToUnlock;

		public bool m_locked;
		public string name = "";
		public Color m_color = Color.white;
		public int m_price = 0;
	};

	public enum MB_ShopItemState
	{
		MB_StateBuyOnce,
		MB_StateBuyForever
	};

	public enum MB_ShopItemType
	{
		MB_TypePlayers = 0,
		MB_TypeBonus = 1,
		MB_TypeCoins = 2
	};
	
	[System.Serializable]
	public class MB_ShopItem
	{
		public int m_nameIndex = 0;
		public int m_descriptionIndex = 0;
		public string m_name = "";
		public string m_description = "";
		public MB_ShopItemType m_type;
		public MB_ShopItemState m_state;
		public int m_price = 0;
		public bool m_realMoney = false;
		public bool m_buyable = false;

		public Texture2D m_image = null;
		public Texture2D m_icon = null;

		[HideInInspector] 
		public int m_owned = 0;
		[HideInInspector] 
		public bool m_equiped = false;
	};
	
	[System.Serializable]
	public class MB_Shop
	{
		public MB_ShopItem[] m_items;
	};

	public MB_Shop m_shop;

	public static string m_caltabexWeb 		 = "http://caltabex.example";
	public static string m_caltabexFaceBook 	 = "https://www.facebook.com/Pr.Pym";
	public static string m_caltabexTwitter 	 = "http://twitter.com/#!/Caltabex_studio";
	public static string m_woaRaptr 	 	 = "http://raptr.com/game/Professor-Pym-and-the-Secret-of-Steam/wall";
	public static string m_caltabexITunes  	 = "http://itunes.com/apps/Caltabex";
	public static string m_caltabexAndroid	 = "market://search?q=pub:Caltabex";

	public static string m_trailerMovie = "trailerpym";

	public bool m_applicationLite = false;
	
	[System.Serializable]
	public class MB_PlayerData
	{
		public string m_name = "";
		public string m_id = "";
		public int m_rank = -1;
		public int m_coins = 0;
		public int m_language = 0;
		[HideInInspector] 
		public int m_usedBonusTime = 0;
		[HideInInspector] 
		public int m_usedBonusSpeed = 0;
		[HideInInspector] 
		public int m_usedBonusShield = 0;
		[HideInInspector] 
		public int m_usedBonusMask = 0;
		[HideInInspector] 
		public int m_usedWheelsStandard = 0;
		[HideInInspector] 
		public int m_usedWheelsSteam = 0;
		[HideInInspector] 
		public int m_usedWheelsFire = 0;
		[HideInInspector] 
		public int m_usedPortals = 0;
	};

	[System.Serializable]
	public class MB_PlayLevelData
	{
		public bool m_win = false;
		public bool m_scoreBest = false;
		public bool m_characterUnlock = false;
		public float m_time = 0.0f;
		public int m_coins = 0;
		public int m_stars = 0;
		public float m_progression = 0.0f;
		public float m_distanceMax = 0.0f;
		public bool m_treasureFound = false;
		
		public int[] m_achievementsUnlocked;
		public int m_achievementsUnlockedNb = 0;
	};

	private MB_SocialNetwork m_socialNetwork = null;
	private MB_StoreKit		m_storeKit = null;
	private MB_TapJoy		m_tapJoy = null;
	private MB_Kiip			m_kiip = null;
	private MB_GameCenter	m_gameCenter = null;
	private MB_EtCaetera	m_etCaetera = null;
	private MB_PlayerID		m_playerID = null;
	private MB_LeaderBoard 	m_leaderBoard = null;
	private Swelen 			m_swelen = null;
	private MB_Game_Intro	m_tutorial = null;
	private MB_Fade			m_fade = null;
	private PlayerPrefsSynchroniser m_synchro = null;
	private WebConnector	m_webConnector = null;

	public float m_scoreDistance = 0.01f;
	public int m_scoreStar = 100;
	public float m_scoreTime = 10.0f;
	public float m_scoreCoins = 100.0f;

	public float m_physicsFactor = 1.0f;

	public int m_playerNameMaxSize = 16;

	public int m_timeMaskPerSec = 10;
	public int m_timeFreeMask = 3;

	public string m_input = string.Empty;

	public bool m_itemPurchased;

	public int m_firstTutorialIndex = -1;
	public int m_firstCreditsIndex = -1;

	public float m_volumeFactor = 1.0f;
	public float m_volumeFxFactor = 1.0f;
	
	public bool m_firstTimeEnd = false;
	
	public void Awake () 
	{
		if (m_instance == null)
		{
			m_instance = this;
			DontDestroyOnLoad (gameObject);	

			// important : search for the current world & level from current scene
			{
				string[] levelNameParts = Application.loadedLevelName.Split( new char[]{'_'} );
				
				if( levelNameParts.Length == 3)
				{
					int.TryParse( levelNameParts [1], out m_world );
					if(m_world>0)
						m_world--;
					int.TryParse( levelNameParts [2], out m_level );
					if(m_level>0)
						m_level--;
				}
			}
			// important : reset window size
			{
				Utility_Misc.m_screenRectWindow	   = new Rect (  0f,  0f, Screen.width, Screen.height );
				Utility_Misc.m_screenRectWindowCur = Utility_Misc.m_screenRectWindow;
			}
		} 
		else 
		{
			Destroy (gameObject);
		}
	}

	public void Start () {
		
		Screen.sleepTimeout = 0;
		
		m_socialNetwork = FindObjectOfType(typeof(MB_SocialNetwork)) as MB_SocialNetwork;
		m_storeKit = FindObjectOfType(typeof(MB_StoreKit)) as MB_StoreKit;
		m_tapJoy = FindObjectOfType(typeof(MB_TapJoy)) as MB_TapJoy;
		m_kiip = FindObjectOfType(typeof(MB_Kiip)) as MB_Kiip;
		m_gameCenter = FindObjectOfType(typeof(MB_GameCenter)) as MB_GameCenter;
		m_etCaetera = FindObjectOfType(typeof(MB_EtCaetera)) as MB_EtCaetera;
		m_playerID = gameObject.GetComponent<MB_PlayerID>();
		m_leaderBoard = gameObject.GetComponent<MB_LeaderBoard>();
		m_tutorial = gameObject.GetComponent<MB_Game_Intro>();
		m_fade = gameObject.GetComponent<MB_Fade>();
		m_synchro = gameObject.GetComponentInChildren<PlayerPrefsSynchroniser>();
		m_webConnector = gameObject.GetComponentInChildren<WebConnector>();
		m_swelen = gameObject.GetComponent<Swelen>();

		LoadPrefs();

		ReadXMLLanguage();

		m_wellDone = true;
		m_ohmygod = false;

		if(m_player.m_id.Length == 0)
			m_playerID.GetPlayerID();
		else
		{
			if(GetFaceBookId().Length > 0)
			{
				m_instance.GetSynchro().getPlayerPrefs("");
			}
		}
	}
	
	public void SetLanguage(int val)
	{
		PlayerPrefs.SetInt("Player_Language", val);
		m_player.m_language = val;
	}
	
	public void SetSound(bool val, bool fx, bool no = false)
	{
		if(!fx)
		{
			PlayerPrefs.SetInt("Sound", val ? 1 : 0);
			m_settings.m_sound = val;
		}
		else
		{
			PlayerPrefs.SetInt("SoundFx", val ? 1 : 0);
			m_settings.m_soundFx = val;
		}
	}

	public void PlaySound(AudioSource source, bool fx)
	{
		if( ( !fx && m_settings.m_sound ) || 
			(  fx && m_settings.m_soundFx )  )
		{
			if(source != null)
			{
				if(fx)
					source.audio.volume = 0.3f * m_volumeFxFactor;
				else
					source.audio.volume = 1.0f * m_volumeFactor;
				
				source.Play();
			}
		}
	}
	
	public void PlaySound( string name, bool fx, bool forced = false ) {

		if( ( !fx && ( forced || m_settings.m_sound) ) || 
			(  fx && m_settings.m_soundFx )  )
		{
			AudioSource source = gameObject.GetComponent<AudioSource>();
			source.clip = Resources.Load( "Sounds/"+name ) as AudioClip;
			if(fx)
				source.audio.volume = 0.3f * m_volumeFxFactor;
			else
				source.audio.volume = 1.0f * m_volumeFactor;

			source.Play();
		}
	}
	
	public void StopSound()
	{
		AudioSource source = gameObject.GetComponent<AudioSource>();
		source.Stop();
	}
	
	// Is the level getting already the cup ?
	public bool IsGetCupLevelFinished(int world, int level)
	{
		if(m_worlds[world].m_levels[level].m_time > 0.0f)
			return true;
		
		return false;
	}
	
	// Is the world getting already the cup ?
	public bool IsGetCupWorldFinished(int world)
	{
		for( int i = 0; i < m_worlds[world].m_levels.Length; ++i )
		{
			if (!IsGetCupLevelFinished(world, i))
				return false;
		}
		
		return true;
	}
	
	// Is the level getting already the cup for the best reference time ?
	public bool IsGetCupLevelBestObtavo(int world, int level)
	{
		if(m_worlds[world].m_levels[level].m_time > 0.0f)
		{
			if(m_worlds[world].m_levels[level].m_time < m_worlds[world].m_levels[level].m_timeObtavoMax)
				return true;
		}
		
		return false;
	}
	
	// Is the world getting already the cup for the best reference time ?
	public bool IsGetCupWorldBestObtavo(int world)
	{
		for( int i = 0; i < m_worlds[world].m_levels.Length; ++i )
		{
			if (!IsGetCupLevelBestObtavo(world, i))
				return false;
		}
		
		return true;
	}
	
	// Is the game world getting already the cup for the best reference time ?
	public bool IsGetCupWorldBestObtavoAll()
	{
		for (int i = 0; i < m_worlds.Length - 1; i++)
		{
			if (!IsGetCupWorldBestObtavo (i))
				return false;
		}
		
		return true;
	}
	
	//IsGetCupLevelTime
	public bool IsGetCupLevelTime(int world, int level)
	{
		if(m_worlds[world].m_levels[level].m_time > 0.0f)
		{
			if(m_worlds[world].m_levels[level].m_time <= m_worlds[world].m_levels[level].m_timeMax)
				return true;
		}
		
		return false;
	}
	
	//IsGetCupLevelCoins
	public bool IsGetCupLevelCoins(int world, int level, int stars)
	{
		int coinsNeed = (m_worlds[world].m_percentCups[2] * m_worlds[world].m_levels[level].m_starsNb) / 100;
		
		if(m_worlds[world].m_levels[level].m_time > 0.0f)
		{
			if(stars >= coinsNeed)
				return true;
		}
		
		return false;
	}
	
	public int LevelGetCups(int world, int level, int stars)
	{
		int nbCups = 0;
		
		if(IsGetCupLevelFinished(world, level))
			++nbCups;
		
		if(IsGetCupLevelTime(world, level))
			++nbCups;
		
		if(IsGetCupLevelCoins(world, level, stars))
			++nbCups;
		
		return nbCups;
	}
	
	public int WorldGetGlobalScoreWorld(int world)
	{
		int i = 0;
		int nb = 0;
		
		for( i = 0; i < m_worlds[world].m_levels.Length; ++i )
		{
			nb += m_worlds[world].m_levels[i].m_score;
		}
		
		return nb;
	}
	
	public int WorldGetGlobalScoreAll()
	{
		int i = 0;
		int nb = 0;
		
		for( i = 0; i < m_worlds.Length; ++i )
		{
			nb += WorldGetGlobalScoreWorld(i);
		}
		
		return nb;
	}
	
	public int[] WorldGetGlobalScoresWorlds()
	{
		int[] scores = new int[m_worlds.Length];
		int i;
		int j;
		
		for(i=0;i<m_worlds.Length;++i)
		{
			scores[i] = 0;
			
			for(j=0;j<m_worlds[i].m_levels.Length;++j)
			{
				scores[i] += m_worlds[i].m_levels[j].m_score;
			}
		}
		
		return scores;
	}
	
	public int WorldGetGlobalScore(int world)
	{
		int i = 0;
		int nb = 0;
		
		for( i = 0; i < m_worlds[world].m_levels.Length; ++i )
		{
			nb += m_worlds[world].m_levels[i].m_score;
		}
		
		return nb;
	}
	
	public int WorldGetglobalCups(int world)
	{
		int i = 0;
		int nb = 0;
		
		for( i = 0; i < m_worlds[world].m_levels.Length; ++i )
		{
			nb += LevelGetCups(world, i, m_worlds[world].m_levels[i].m_stars);
		}
		
		return nb;
	}
	
	public int WorldGetglobalCupsMax(int world)
	{
		return m_worlds[world].m_levels.Length * 3;
	}
	
	public int WorldGetglobalCupsAll()
	{
		int i = 0;
		int nb = 0;
		
		for( i = 0; i < m_worlds.Length; ++i )
		{
			nb += WorldGetglobalCups(i);
		}
		
		return nb;
	}
	
	public int WorldGetglobalCupsAllMax()
	{
		int i = 0;
		int nb = 0;
		
		for( i = 0; i < m_worlds.Length; ++i )
		{
			nb += WorldGetglobalCupsMax(i);
		}
		
		return nb;
	}
	
	public int WorldGetglobalCoins(int world)
	{
		int i = 0;
		int nb = 0;
		
		for( i = 0; i < m_worlds[world].m_levels.Length; ++i )
		{
			nb += m_worlds[world].m_levels[i].m_stars;
		}
		
		return nb;
	}
	
	public int WorldGetglobalCoinsMax(int world)
	{
		int i = 0;
		int nb = 0;
		
		for( i = 0; i < m_worlds[world].m_levels.Length; ++i )
		{
			nb += m_worlds[world].m_levels[i].m_starsNb;
		}
		
		return nb;
	}
	
	// Is World locked ?
	public bool IsWorldLocked(int world)
	{
		return m_worlds[world].m_locked;
	}
	
	public bool AllWorldsUnLocked()
	{
		for (int world = 0; world < m_worlds.Length; ++world) 
		{
			if (m_worlds[world].m_locked) 
				return false;
		}
		
		return true;
	}
	
	public MB_ShopItem GetShopItem(int index)
	{
		return m_shop.m_items[index];
	}
	
	public MB_ShopItem GetShopItem(int index, MB_ShopItemType type)
	{
		int j = 0;
		
		for( int i = 0; i < m_shop.m_items.Length; ++i )
		{
			if(m_shop.m_items[i].m_type == type)
			{
				if(j == index)
				{
					return m_shop.m_items[i];
				}
				++j;
			}
		}
		
		return null;
	}
	
	public int GetShopItemIndex(MB_ShopItem item)
	{
		for( int i = 0; i < m_shop.m_items.Length; ++i )
		{
			if(m_shop.m_items[i] == item)
			{
				return i;
			}
		}
		
		return 0;
	}
	
	public List<MB_ShopItem> GetShopItems(MB_ShopItemType type)
	{
		List<MB_ShopItem> items = new List<MB_ShopItem>();
		
		for( int i = 0; i < m_shop.m_items.Length; ++i )
		{
			if(m_shop.m_items[i].m_type == type)
				items.Add(m_shop.m_items[i]);
		}
		
		return items;
	}
	
	public void BuyShopItem(MB_ShopItem item)
	{
		item.m_owned = item.m_owned + 1;
		
		m_player.m_coins -= item.m_price;
	}
	
	public void EquipShopItem(MB_ShopItem item, List<MB_ShopItem> items)
	{
		item.m_equiped = true;
		
		for( int i = 0; i < items.Count; ++i )
		{
			if(items[i] != item)
				items[i].m_equiped = false;
		}
	}
	
	public int GetCharacter()
	{
		List<MB_ShopItem> items = GetShopItems(MB_ShopItemType.MB_TypePlayers);
		
		for( int i = 0; i < items.Count; ++i )
		{
			if(items[i].m_equiped)
				return i;
		}
		
		return 0;
	}
	
	public int CharactersOwned()
	{
		List<MB_ShopItem> items = GetShopItems(MB_ShopItemType.MB_TypePlayers);
		int nb = 0;
		
		for( int i = 0; i < items.Count; ++i )
		{
			if(items[i].m_owned != 0)
				nb++;
		}
		
		return nb;
	}
	
	public bool AreAllCharactersOwned()
	{
		List<MB_ShopItem> items = GetShopItems(MB_ShopItemType.MB_TypePlayers);
		
		for( int i = 0; i < items.Count; ++i )
		{
			if(items[i].m_owned == 0)
				return false;
		}
		
		return true;
	}
	
	public bool IsBonusOwned(MB_Bonus.MB_BonusType type)
	{
		List<MB_ShopItem> items = GetShopItems(MB_ShopItemType.MB_TypeBonus);
		
		if((int)type < items.Count)
		if(items[(int)type].m_owned != 0)
			return true;
		
		return false;
	}
	
	public bool SomethingToBuy()
	{
		List<MB_ShopItem> items = GetShopItems(MB_ShopItemType.MB_TypeBonus);
		
		for( int i = 0; i < items.Count; ++i )
		{
			if(items[i].m_buyable && items[i].m_price <= m_player.m_coins)
				return true;
		}
		
		return false;
	}
	
	public bool IsFirstTime(int index)
	{
		return PlayerPrefs.GetInt("FirstWorld_"+index, 0) == 0 ? true : false;
	}

	public void UnlockFirstTime(int index)
	{
		PlayerPrefs.SetInt("FirstWorld_"+index, 1);
	}

	public bool IsAchievementLocked(int index)
	{
		return PlayerPrefs.GetFloat("Achievement_"+index, 0.0f) == 0.0f ? true : false;
	}

	public void UnlockAchievement(int index)
	{
		if(IsAchievementLocked(index))
		{
			if(!m_gameCenter.IsAchievementEnable())
				if(m_playingData.m_achievementsUnlockedNb < m_playingData.m_achievementsUnlocked.Length)
					m_playingData.m_achievementsUnlocked[m_playingData.m_achievementsUnlockedNb++] = index;
			
			PlayerPrefs.SetFloat("Achievement_"+index, 1.0f);
			
			m_kiip.Unlock(index + 1);

			GetGameCenter().SendAchievement(index, true);			
		}
	}
	
	public int GetAchievementsUnlockedNb()
	{
		int nb = 0;
		
		for( int i = 0; i < m_achievements.Length; ++i )
		{
			if(!IsAchievementLocked(i))
				++nb;
		}
		
		return nb;
	}
	
	public bool GetFirstTimeInput()
	{
		return PlayerPrefs.GetInt("FirstTimeInput", 0) == 0 ? true : false;
	}

	public void SetFirstTimeInput(int val)
	{
		PlayerPrefs.SetInt("FirstTimeInput", val);
	}
	
	public void Saveitems()
	{
		for( int i = 0; i < m_shop.m_items.Length; ++i )
		{
			PlayerPrefs.SetInt("Shop "+i+" owned", m_shop.m_items[i].m_owned);
		}
	}
	
	// World Bought
	public bool GetWorldBought()
	{
		return PlayerPrefs.GetInt("World Bought", 0) == 0 ? false : true;
	}
	
	public void SetWorldBought(int val)
	{
		PlayerPrefs.SetInt("World Bought", val);
	}

	// Auto Video
	public bool GetAutoVideo()
	{
		return PlayerPrefs.GetInt("AutoVideo", 0) == 0 ? false : true;
	}
	
	public void SetAutoVideo(bool val)
	{
		PlayerPrefs.SetInt("AutoVideo", val == false ? 0 : 1);
	}

	// Automatic getting bonus
	public bool GetMixedBonus()
	{
		return PlayerPrefs.GetInt("MixedBonus", 0) == 0 ? false : true;
	}
	
	public void SetMixedBonus(bool val)
	{
		PlayerPrefs.SetInt("MixedBonus", val == false ? 0 : 1);
	}
	
	// FaceBookID
	public string GetFaceBookId()
	{
		return PlayerPrefs.GetString("FacebookID", "");
	}
	
	public void SetFaceBookId(string val)
	{
		PlayerPrefs.SetString("FacebookID", val);
	}
	
	public void SavePrefs(bool reset)
	{
		PlayerPrefs.SetString("Version", m_version);

		for( int i = 0; i < m_worlds.Length; ++i )
		{
			bool unlockedWorld = i == 0;
			
			PlayerPrefs.SetInt("World "+i+" Locked", reset ? ( unlockedWorld ? 0 : 1 ) : ( m_worlds[i].m_locked ? 1 : 0 ));

			for( int j = 0; j < m_worlds[i].m_levels.Length; ++j )
			{
				bool unlockedLevel = i == 0 && j < 2;
				
				PlayerPrefs.SetInt("World "+i+" Level "+j+" Locked", reset ? ( unlockedLevel ? 0 : 1 ) : ( m_worlds[i].m_levels[j].m_locked ? 1 : 0 ));
				PlayerPrefs.SetInt("World "+i+" Level "+j+" Stars", reset ? 0 : m_worlds[i].m_levels[j].m_stars);
				PlayerPrefs.SetFloat("World "+i+" Level "+j+" Time", reset ? 0 : m_worlds[i].m_levels[j].m_time);
				PlayerPrefs.SetInt("World "+i+" Level "+j+" Score", reset ? 0 : m_worlds[i].m_levels[j].m_score);
				PlayerPrefs.SetInt("World "+i+" Level "+j+" Cup", reset ? 0 : ( m_worlds[i].m_levels[j].m_cup ? 1 : 0 ));
				PlayerPrefs.SetInt("World "+i+" Level "+j+" Treasure", reset ? 0 : ( m_worlds[i].m_levels[j].m_treasureFound ? 1 : 0 ));
			}
			
			if(reset)PlayerPrefs.SetInt("FirstWorld_"+i, 0);
		}

		if(!reset)
		{
			for( int i = 0; i < m_shop.m_items.Length; ++i )
			{
				PlayerPrefs.SetInt("Shop "+i+" owned", reset ? 0 : m_shop.m_items[i].m_owned);
				PlayerPrefs.SetInt("Shop "+i+" equiped", reset ? 0 : ( m_shop.m_items[i].m_equiped ? 1 : 0 ));
				PlayerPrefs.SetInt("Shop "+i+" buyable", m_shop.m_items[i].m_buyable ? 1 : 0);
			}
		}

		PlayerPrefs.SetString("Player_Name", reset ? "PLAYERX" : m_player.m_name);
		PlayerPrefs.SetString("Player_Id", m_player.m_id);
		PlayerPrefs.SetInt("Player_Coins", m_player.m_coins);
		PlayerPrefs.SetInt("Player_Language", m_player.m_language);
		PlayerPrefs.SetInt("Player_BTime", reset ? 0 : m_player.m_usedBonusTime);
		PlayerPrefs.SetInt("Player_BSpeed", reset ? 0 : m_player.m_usedBonusSpeed);
		PlayerPrefs.SetInt("Player_BShield", reset ? 0 : m_player.m_usedBonusShield);
		PlayerPrefs.SetInt("Player_BMask", reset ? 0 : m_player.m_usedBonusMask);
		PlayerPrefs.SetInt("Player_BWheelsStd", reset ? 0 : m_player.m_usedWheelsStandard);
		PlayerPrefs.SetInt("Player_BWheelsSte", reset ? 0 : m_player.m_usedWheelsSteam);
		PlayerPrefs.SetInt("Player_BWheelsFir", reset ? 0 : m_player.m_usedWheelsFire);
		PlayerPrefs.SetInt("Player_BPortals", reset ? 0 : m_player.m_usedPortals);

		if(reset)
		{
			SetSound(true, false, true);
			SetSound(true, true, true);
			SetAutoVideo(false);
			SetMixedBonus(false);
		}
		
		
		if(m_wellDone && !reset)
			StartCoroutine( m_synchro.sendPlayerPrefs() );
		
		LoadPrefs();
	}
	
	public void LoadPrefs()
	{
		for( int i = 0; i < m_worlds.Length; ++i )
		{
			if(m_worlds[i].m_levels == null)
				m_worlds[i].m_levels = new MB_PlayerDataLevel[ PlayerPrefs.GetInt("World "+i+" levelsNb", 10) ];
			
			m_worlds[i].m_locked = PlayerPrefs.GetInt("World "+i+" Locked", ( i == 0 ? 0 : 1 )) == 0 ? false : true;

			for( int j = 0; j < m_worlds[i].m_levels.Length; ++j )
			{
				if(m_worlds[i].m_levels[j] == null)
					m_worlds[i].m_levels[j] = new MB_PlayerDataLevel();

				m_worlds[i].m_levels[j].m_locked = PlayerPrefs.GetInt("World "+i+" Level "+j+" Locked", ( (i == 0 && j < 2) ? 0 : 1 )) == 0 ? false : true;
				m_worlds[i].m_levels[j].m_stars = PlayerPrefs.GetInt("World "+i+" Level "+j+" Stars", 0);
				m_worlds[i].m_levels[j].m_time = PlayerPrefs.GetFloat("World "+i+" Level "+j+" Time", 0.0f);
				m_worlds[i].m_levels[j].m_score = PlayerPrefs.GetInt("World "+i+" Level "+j+" Score", 0);
				m_worlds[i].m_levels[j].m_cup = PlayerPrefs.GetInt("World "+i+" Level "+j+" Cup", 0) == 0 ? false : true;
				m_worlds[i].m_levels[j].m_treasureFound = PlayerPrefs.GetInt("World "+i+" Level "+j+" Treasure", 0) == 0 ? false : true;
			}
		}

		{
			List<MB_ShopItem> items = GetShopItems(MB_ShopItemType.MB_TypePlayers);

			if( PlayerPrefs.GetInt("Shop "+GetShopItemIndex(items[0])+" owned", 0) == 0)
			{
				PlayerPrefs.SetInt("Shop "+GetShopItemIndex(items[0])+" owned", 1);
				PlayerPrefs.SetInt("Shop "+GetShopItemIndex(items[0])+" equiped", 1);
			}

			if(GetWorldBought())
			{
				PlayerPrefs.SetInt("Shop "+GetShopItemIndex(items[1])+" buyable", 1);
			}

			for( int i = 0; i < m_shop.m_items.Length; ++i )
			{
				m_shop.m_items[i].m_owned = PlayerPrefs.GetInt("Shop "+i+" owned", 0);
				m_shop.m_items[i].m_equiped = PlayerPrefs.GetInt("Shop "+i+" equiped", 0) == 0 ? false : true;
				m_shop.m_items[i].m_buyable = PlayerPrefs.GetInt("Shop "+i+" buyable", m_shop.m_items[i].m_buyable ? 1 : 0) == 0 ? false : true;
			}
		}

		m_player.m_name = PlayerPrefs.GetString("Player_Name", "PLAYERX");
		m_player.m_id = PlayerPrefs.GetString("Player_Id", "");
		m_player.m_coins = PlayerPrefs.GetInt("Player_Coins", 0);
		m_player.m_language = PlayerPrefs.GetInt("Player_Language", GetPhoneLanguage());
		m_player.m_usedBonusTime = PlayerPrefs.GetInt("Player_BTime", 0);
		m_player.m_usedBonusSpeed = PlayerPrefs.GetInt("Player_BSpeed", 0);
		m_player.m_usedBonusShield = PlayerPrefs.GetInt("Player_BShield", 0);
		m_player.m_usedBonusMask = PlayerPrefs.GetInt("Player_BMask", 0);
		m_player.m_usedWheelsStandard = PlayerPrefs.GetInt("Player_BWheelsStd", 0);
		m_player.m_usedWheelsSteam = PlayerPrefs.GetInt("Player_BWheelsSte", 0);
		m_player.m_usedWheelsFire = PlayerPrefs.GetInt("Player_BWheelsFir", 0);
		m_player.m_usedPortals = PlayerPrefs.GetInt("Player_BPortals", 0);
		m_settings.m_sound = PlayerPrefs.GetInt("Sound", 1) == 0 ? false : true;
		m_settings.m_soundFx = PlayerPrefs.GetInt("SoundFx", 1) == 0 ? false : true;		
	}
	
	public void GetNextWorldLevel(ref int world, ref int level)
	{
		++level;
		
		if(level >= m_worlds[ world ].m_levels.Length)
		{
			++world;
			level = 0;
		}
	}
	
	public void UnlockNextWorldLevel(int world, int level)
	{
		++level;
		
		if(level >= m_worlds[ world ].m_levels.Length)
		{
			++world;
			level = 0;
		}
		
		for( int i = 0; i < m_worlds.Length; ++i )
		{
			if(!m_worlds[i].m_locked)
			{
				int j = 0;
				// Check if all levels are finished
				for( j = 0; j < m_worlds[i].m_levels.Length; ++j )
				{
					if(m_worlds[i].m_levels[j].m_time == 0.0f)
						break;
				}
				
				if(j == m_worlds[i].m_levels.Length)
				{
					if(i == 0)
						UnlockAchievement(16);

					if(i == 1)
						UnlockAchievement(17);

					if(i == 2)
						UnlockAchievement(18);

					if(i == 3)
						UnlockAchievement(19);

					if(i == 4)
						UnlockAchievement(38);
				}
			
				if(i==world)m_worlds[i].m_levels[level].m_locked = false;
			}
		}
	}
	
	public int GetAbsoluteLevel(int world, int level)
	{
		int i = 0;
		int nb = 0;

		for( i = 0; i < world; ++i )
		{
			nb += m_worlds[ i ].m_levels.Length;
		}
		
		return (nb + level);
	}
	
	public void LoadLevel(string scene, bool check = true)
	{
		GetEtCaetera().LoadingDialogInit();
		
		if(check)
		{
			if(m_world == 5)
				m_world = 4;                                              
		}
		
		Application.LoadLevel(scene);
	}
	
	public void LoadLevel(int world, int level)
	{
		if(world >= m_worlds.Length)
		{
			m_firstTimeEnd = true;
			Application.LoadLevel("FirstTime");
			return;
		}

		if( !IsWorldLocked(world) && !m_worlds[world].m_levels[level].m_locked )
		{
			m_world = world;
			m_level = level;
			
			if(!m_restartNoBD)
			{
				if(m_world==5 || (m_world==0 && m_level==0))
				{
					if(Application.loadedLevelName != "FirstTime")
					{
						m_firstTimeEnd = false;
						Application.LoadLevel("FirstTime");
						return;
					}
				}
			}

			m_restartNoBD = false;
			if(!m_restart)
				GetTutorial().SetTutorial(true, false);

			LoadLevel("World_" + (world+1).ToString("d2") + "_" + (level+1).ToString("d2"), false);
		}
		else
		{
			m_world = world;
			m_level = level;
			
			m_menuState = MB_Menu.MB_MenuState.MB_MenuStateLevel;
			
			m_popupWorld = true;
			
			LoadLevel("Menus");
		}
	}
	
	public void ResetPlayingData()
	{
		m_playingData.m_win = false;
		m_playingData.m_scoreBest = false;
		m_playingData.m_characterUnlock = false;
		m_playingData.m_time = 0.0f;
		m_playingData.m_coins = 0;
		m_playingData.m_stars = 0;
		m_playingData.m_progression = 0.0f;
		m_playingData.m_distanceMax = 0.0f;
		m_playingData.m_treasureFound = false;

		if(m_playingData.m_achievementsUnlocked == null || m_playingData.m_achievementsUnlocked.Length != m_achievements.Length)
			m_playingData.m_achievementsUnlocked = new int[m_achievements.Length];

		m_playingData.m_achievementsUnlockedNb = 0;
	}
	
	public int GetPlayingScore()
	{
		return (int)( m_playingData.m_progression * m_playingData.m_distanceMax * m_scoreDistance + m_playingData.m_stars * m_scoreStar );
	}
	
	public int GetPlayingBonus()
	{
		return m_playingData.m_win ? (int)( Mathf.Max( 0.0f, m_worlds[m_world].m_levels[ m_level ].m_timeMax + 120.0f - m_playingData.m_time ) * m_scoreTime ) : 0;
	}
	
	public int GetPlayingTotalScore()
	{
		return GetPlayingScore() + GetPlayingBonus();
	}
	
	public int GetPlayingCoins()
	{
		return m_playingData.m_win ? m_playingData.m_stars : 0;
	}
	
	public int GetPlayingCups()
	{
		return LevelGetCups(m_world, m_level, m_playingData.m_stars);
	}
	
	public void SavePlayingScore()
	{
		if(m_playingData.m_win)
		{
			if( m_worlds[m_world].m_levels[ m_level ].m_stars < m_playingData.m_stars )
				m_worlds[m_world].m_levels[ m_level ].m_stars = m_playingData.m_stars;

			bool cupTime = m_playingData.m_time <= m_worlds[m_world].m_levels[ m_level ].m_timeMax;

			if(m_worlds[m_world].m_levels[ m_level ].m_time == 0.0f || m_worlds[m_world].m_levels[ m_level ].m_time > m_playingData.m_time)
				m_worlds[m_world].m_levels[ m_level ].m_time = m_playingData.m_time;

			m_player.m_coins += GetPlayingCoins();
			
			UnlockNextWorldLevel( m_world, m_level);
			
			if(m_worlds[m_world].m_levels[ m_level ].m_score < GetPlayingTotalScore())
				m_worlds[m_world].m_levels[ m_level ].m_score = GetPlayingTotalScore();
			
			bool cupCoins = IsGetCupLevelCoins(m_world, m_level, m_playingData.m_stars);
			
			if(cupTime && cupCoins)
				m_worlds[m_world].m_levels[ m_level ].m_cup = true;
			
			if(m_playingData.m_treasureFound)
				m_worlds[m_world].m_levels[ m_level ].m_treasureFound = m_playingData.m_treasureFound;
			
			if( IsSpecialLevelUnlocked(4) )
			{
				m_worlds[5].m_locked = false;
				m_worlds[5].m_levels[0].m_locked = false;
			}
		}
		
		if(WorldGetglobalCupsAll() >= 10)
		{
			UnlockAchievement(3);
			
			if(WorldGetglobalCupsAll() >= 30)
			{
				if (PlayerPrefs.GetInt("Giftiz", 0) == 0) 
				{
					GiftizBinding.missionComplete ();
					PlayerPrefs.SetInt("Giftiz", 1);
				}
			}
				
			if(WorldGetglobalCupsAll() >= 60)
			{
				UnlockAchievement(4);
				
				if(WorldGetglobalCupsAll() >= 90)
				{
					UnlockAchievement(5);
				
					if(WorldGetglobalCupsAll() >= 120)
					{
						UnlockAchievement(6);
					}
					
					if(WorldGetglobalCupsAll() >= 150)
					{
						UnlockAchievement(41);
					}
				}
			}
		}
		
		if( m_world == 0 && m_level == m_worlds[m_world].m_levels.Length - 1 )
		{
			if(m_worlds[m_world].m_levels[ m_level ].m_time > 0.0f && m_worlds[m_world].m_levels[ m_level ].m_time <= m_worlds[m_world].m_levels[ m_level ].m_timeObtavoMax)
				UnlockAchievement(2);
		}
		
		if( m_player.m_usedBonusTime >= 1 )
		{
			UnlockAchievement(31);
		}

		if( m_player.m_usedBonusTime >= 10 )
		{
			UnlockAchievement(32);
		}
		
		if( m_player.m_usedBonusSpeed >= 1 )
		{
			UnlockAchievement(33);
		}
		
		if( m_player.m_usedBonusSpeed >= 10 )
		{
			UnlockAchievement(34);
		}
		
		if( m_player.m_usedBonusShield >= 1 )
		{
			UnlockAchievement(35);
		}
		
		if( m_player.m_usedBonusShield >= 10 )
		{
			UnlockAchievement(36);
		}
		
		if( m_player.m_usedBonusMask >= 1 )
		{
			UnlockAchievement(28);
		}
		
		if( m_player.m_usedBonusMask >= 10 )
		{
			UnlockAchievement(29);
		}
		
		if( m_player.m_usedBonusMask >= 50 )
		{
			UnlockAchievement(30);
		}
		
		if( m_player.m_usedWheelsSteam >= 100 )
		{
			UnlockAchievement(24);
		}
		
		if( m_player.m_usedWheelsSteam >= 300 )
		{
			UnlockAchievement(25);
		}
		
		if( m_player.m_usedWheelsFire >= 100 )
		{
			UnlockAchievement(26);
		}
		
		if( m_player.m_usedWheelsFire >= 300 )
		{
			UnlockAchievement(27);
		}
		
		if( m_player.m_usedWheelsStandard >= 500 )
		{
			UnlockAchievement(22);
		}
		
		if( m_player.m_usedWheelsStandard >= 1000 )
		{
			UnlockAchievement(23);
		}
		
		if( m_player.m_usedPortals >= 50 )
		{
			UnlockAchievement(20);
		}
		
		if( m_player.m_usedPortals >= 300 )
		{
			UnlockAchievement(21);
		}
		
		if( GetAchievementsUnlockedNb() >= m_achievements.Length - 1)
		{
			UnlockAchievement(0);
		}
		
		if( IsGetCupWorldBestObtavoAll() )
		{
			UnlockAchievement(1);
		}
		
		if( GetCharacter() == 1 )
		{
			UnlockAchievement(37);
		}
		
		if( GetSpecialLevelUnlocked(4) == m_worlds[4].m_levels.Length )
		{
			UnlockAchievement(42);
		}

		int nbWorldCompleted = 0;
		
		for (int world = 0; world < m_worlds.Length; ++world)
		{
			if( WorldGetglobalCoins(world) >= WorldGetglobalCoinsMax(world) )
			{
				if(world<4)
				{
					UnlockAchievement(7+world*2);
				}
				else if(world==4)
				{
					UnlockAchievement(40);
				}
					
				if(world < 5)
					nbWorldCompleted++;
			}
			
			if( WorldGetglobalCups(world) == WorldGetglobalCupsMax(world) )
			{
				if(world<4)
				{
					UnlockAchievement(8+world*2);
				}
				else if(world==4)
				{
					UnlockAchievement(39);
				}
			}
		}
		
		if(nbWorldCompleted == m_worlds.Length-1)
		{
			UnlockAchievement(15);
		}
		
		SavePrefs(false);
		
		m_leaderBoard.SendPlayer(m_player.m_id, m_player.m_name, WorldGetGlobalScoreAll(), WorldGetglobalCupsAll(), WorldGetGlobalScoresWorlds(), m_world, m_level );
	}
		
	public MB_SocialNetwork GetSocialNetwork()
	{
		return m_socialNetwork;
	}
	
	public MB_StoreKit GetStoreKit()
	{
		return m_storeKit;
	}
	
	public MB_TapJoy GetTapJoy()
	{
		return m_tapJoy;
	}
	
	public MB_Kiip GetKiip()
	{
		return m_kiip;
	}
	
	public MB_GameCenter GetGameCenter()
	{
		return m_gameCenter;
	}
	
	public MB_PlayerID GetPlayerID()
	{
		return m_playerID;
	}
	
	public MB_LeaderBoard GetLeaderBoard()
	{
		return m_leaderBoard;
	}
	
	public MB_Game_Intro GetTutorial()
	{
		return m_tutorial;
	}
	
	public MB_Fade GetFade()
	{
		return m_fade;
	}
	
	public Swelen GetSwelen()
	{
		return m_swelen;
	}
	
	public MB_EtCaetera GetEtCaetera()
	{
		return m_etCaetera;
	}
	
	public PlayerPrefsSynchroniser GetSynchro()
	{
		return m_synchro;
	}
	
	public WebConnector GetWebConnector()
	{
		return m_webConnector;
	}
	
	public void ItemPurchased(int index)
	{
		
		switch(index)
		{
			case 0 :
			{
				for( int i = 1; i < 3; ++i )
				{
					m_worlds[i].m_locked = false;
					
					for( int j = 0; j < 2; ++j )
					{
						m_worlds[i].m_levels[j].m_locked = false;
					}
				}
				
				SetWorldBought(1);
				
				List<MB_ShopItem> items = GetShopItems(MB_ShopItemType.MB_TypePlayers);
				
				if(items!=null && items.Count>=2)
					items[1].m_buyable = true;
			}
			break;
			case 2 :
			{
				for( int i = 3; i < 5; ++i )
				{
					m_worlds[i].m_locked = false;
					
					for( int j = 0; j < 2; ++j )
					{
						m_worlds[i].m_levels[j].m_locked = false;
					}
				}
				
				SetWorldBought(1);
				
				List<MB_ShopItem> items = GetShopItems(MB_ShopItemType.MB_TypePlayers);
				
				if(items!=null && items.Count>=2)
					items[1].m_buyable = true;
			}
			break;
			case 3 :
			{
				List<MB_ShopItem> items = GetShopItems(MB_ShopItemType.MB_TypeBonus);
				
				if(items.Count >= 4)
				{
					items[0].m_owned += 20;
					items[1].m_owned += 10;
					items[2].m_owned += 25;
					items[3].m_owned += 5;
				}
			}
			break;
			case 4 :
			{
				for( int i = 0; i < m_worlds.Length-1; ++i )
				{
					m_worlds[i].m_locked = false;
					
					for( int j = 0; j < 2; ++j )
					{
						m_worlds[i].m_levels[j].m_locked = false;
					}
				}
				
				SetWorldBought(1);

				List<MB_ShopItem> items = GetShopItems(MB_ShopItemType.MB_TypePlayers);

				if(items!=null && items.Count>=2)
					items[1].m_buyable = true;
			}
			break;
			case 5 :
			{
				m_player.m_coins += 1000;
			}
			break;
			case 6 :
			{
				m_player.m_coins += 5000;
			}
			break;
			case 7 :
			{
				m_player.m_coins += 10000;
			}
			break;
			default :
			break;
		}
		
		SavePrefs(false);
		
		m_itemPurchased = true;
	}
	
	public void CheatMode()
	{
		for( int i = 0; i < m_worlds.Length; ++i )
		{
			m_worlds[i].m_locked = false;
			
			for( int j = 0; j < m_worlds[i].m_levels.Length; ++j )
			{
				m_worlds[i].m_levels[j].m_locked = false;

				if(i == 4)
					m_worlds[i].m_levels[j].m_treasureFound = true;
			}
		}
		
		List<MB_ShopItem> items = GetShopItems(MB_ShopItemType.MB_TypePlayers);
		
		for( int i = 0; i < items.Count; ++i )
		{
			items[i].m_buyable = true;
			items[i].m_owned = 1;
		}
		
		if(m_player.m_coins < 9999)
			m_player.m_coins = 9999;
		
		SetWorldBought(1);
		
		SavePrefs(false);
	}
	
	public void SetAdvertising()
	{
#if !PROD
		if(!IsBonusOwned(MB_Bonus.MB_BonusType.MB_BonusTypePub))
		{
			GetTapJoy().InitAd();
			GetTapJoy().DisplayAd();
			
		}
#endif
	}
	
	// Get number of levels of the world whose treasure was found
	public int GetSpecialLevelUnlocked(int world)
	{
		int nb = 0;
		
		for( int i = 0; i < m_worlds[ world ].m_levels.Length; ++i )
		{
			if(m_worlds[world].m_levels[i].m_treasureFound)
				++nb;
		}

		return nb;
	}
	
	// Check if the world is unlocked
	public bool IsSpecialLevelUnlocked(int world)
	{
		for( int i = 0; i < m_worlds[ world ].m_levels.Length; ++i )
		{
			if(!m_worlds[world].m_levels[i].m_treasureFound)
				return false;
		}
		
		return true;
	}
	
	//////////////////////////////////////////////////////////////////////////
	// Lang
	//////////////////////////////////////////////////////////////////////////
	
	[System.Serializable]
	public class MB_Language
	{
		public List<string> 	m_texts;
		public string 			m_language = "_En";
		public const int		MB_JAPANESE = 11;
	};

	public MB_Language[]	m_languages;

	public bool m_restart;
	public bool m_popupWorld;
	
	public int m_world;
	public int m_level;
	public bool ChangeLanguage = false;
	
	public bool m_wellDone = false;
	public bool m_ohmygod = false;
	public bool m_restartNoBD = false;
	
	public int GetPhoneLanguage()
	{
		int val = 0;
		
		switch (Application.systemLanguage) {
		
		case SystemLanguage.English :
			
			val = 0;
			break;
		
		case SystemLanguage.French :
			
			val = 1;
			break;
		
		case SystemLanguage.German :
			
			val = 2;
			break;
		
		case SystemLanguage.Spanish :
			
			val = 3;
			break;
		
		case SystemLanguage.Italian :
			
			val = 4;
			break;
		
		case SystemLanguage.Dutch :
			
			val = 5;
			break;
		
		case SystemLanguage.Russian :
			
			val = 6;
			break;
		
		case SystemLanguage.Portuguese :
			
			val = 8;
			break;
		
		case SystemLanguage.Japanese :
			
			val = MB_Language.MB_JAPANESE;
			break;
		
		default :
			
			val = 0;
			break;
		}
		
		return val;
	}

	public string GetLanguage()
	{
		return m_languages[m_player.m_language].m_language;
	}
	
	public int GetLanguageIndex(string lang)
	{
		int i = 0;

		for( i = 0; i < m_languages.Length; ++i )
		{
			if(m_languages[i].m_language == lang)
				break;
		}
		
		return i;
	}

	public string GetText(int index)
	{
		return m_languages[m_player.m_language].m_texts[index];
	}
	
	public void ReadXMLLanguage()
	{
		int i = 0;
		int j = 0;
		int k = 0;

		TextAsset textAsset = (TextAsset)Resources.Load("Xml/Languages");
		XMLParser xmlParser = new XMLParser(textAsset.text);
		
		while (xmlParser.Read()) 
		{
			if (xmlParser.isOpeningTag)
			{
				if( xmlParser.tagName.ToUpper() == "LANGUAGES")
				{
					m_languages = new MB_Language[ int.Parse(xmlParser.content) ];
				}
				else if( xmlParser.tagName.ToUpper() == "LANGUAGE")
				{
					while (xmlParser.Read("LANGUAGE"))
					{
						if (xmlParser.isOpeningTag)
						{
							switch( xmlParser.tagName.ToUpper() )
							{								
							case "NAME": 
									if( i < m_languages.Length )
									{
										m_languages[ i ] = new MB_Language();
										m_languages[ i ].m_texts = new List<string>();
										m_languages[ i++ ].m_language = xmlParser.content;
									}
							break;
							}
						}
					}
				}
				else if( xmlParser.tagName.ToUpper() == "TEXTS")
				{
					while (xmlParser.Read("TEXTS"))
					{
						if (xmlParser.isOpeningTag)
						{
							if( xmlParser.tagName.ToUpper() == "SHOP")
							{
								while (xmlParser.Read("SHOP"))
								{
									if (j < m_shop.m_items.Length && xmlParser.isOpeningTag)
									{
										switch( xmlParser.tagName.ToUpper() )
										{
										case "TITLE": 
											m_shop.m_items[ j ].m_nameIndex = m_languages[ i ].m_texts.Count;
											m_languages[ i ].m_texts.Add(xmlParser.content);
											break;
										case "DESCRIPTION": 
											m_shop.m_items[ j ].m_descriptionIndex = m_languages[ i ].m_texts.Count;
											m_languages[ i ].m_texts.Add(xmlParser.content);
											j++;
											break;
										}
									}
								}
							}
							else if( xmlParser.tagName.ToUpper() == "ACHIEVEMENTS")
							{
								while (xmlParser.Read("ACHIEVEMENTS"))
								{
									if (k < m_achievements.Length && xmlParser.isOpeningTag)
									{
										switch( xmlParser.tagName.ToUpper() )
										{
										case "TITLE": 
											m_achievements[ k ].m_nameIndex = m_languages[ i ].m_texts.Count;
											m_languages[ i ].m_texts.Add(xmlParser.content);
											break;
										case "DESCRIPTION": 
											m_achievements[ k ].m_descriptionIndex = m_languages[ i ].m_texts.Count;
											m_languages[ i ].m_texts.Add(xmlParser.content);
											k++;
											break;
										}
									}
								}
							}
							else if( xmlParser.tagName.ToUpper() == "TUTORIALS")
							{
								while (xmlParser.Read("TUTORIALS"))
								{
									if (xmlParser.isOpeningTag)
									{
										switch( xmlParser.tagName.ToUpper() )
										{
										case "TEXT": 
											if(m_firstTutorialIndex == -1)
												m_firstTutorialIndex = m_languages[ i ].m_texts.Count;

											m_languages[ i ].m_texts.Add(xmlParser.content);
											break;
										}
									}
								}
							}
							else if( xmlParser.tagName.ToUpper() == "CREDITS")
							{
								while (xmlParser.Read("CREDITS"))
								{
									if (xmlParser.isOpeningTag)
									{
										switch( xmlParser.tagName.ToUpper() )
										{
										case "TEXT": 
											if(m_firstCreditsIndex == -1)
												m_firstCreditsIndex = m_languages[ i ].m_texts.Count;

											m_languages[ i ].m_texts.Add(xmlParser.content);
											break;
										}
									}
								}
							}
							else if( xmlParser.tagName.ToUpper() == "MISC")
							{
								while (xmlParser.Read("MISC"))
								{
									if (xmlParser.isOpeningTag)
									{
										switch( xmlParser.tagName.ToUpper() )
										{
										case "TEXT": 
											m_languages[ i ].m_texts.Add(xmlParser.content);
											break;
										}
									}
								}
							}
							else
							{
								switch( xmlParser.tagName.ToUpper() )
								{
								case "LANG": i = GetLanguageIndex( xmlParser.content ); if(i>=m_languages.Length)return; j = 0; k = 0;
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
