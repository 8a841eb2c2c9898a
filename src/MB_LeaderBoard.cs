using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MB_LeaderBoard : MonoBehaviour
{  
	[System.Serializable]
	public class MB_PlayerItem
	{
		public string m_name = string.Empty;
		public int m_rank = -1;
		public int m_score = 0;
		public int m_cups = 0;
	}

	public enum MB_ScoreAck
	{
		MB_ScoreAck_None = 0,
		MB_ScoreAck_Ok,
		MB_ScoreAck_Sync		
	};	


	public		int m_playersPerPage = 10;

	private 	int m_pagesNb;
	private		MB_PlayerItem[] m_playerItems;

	private 	int m_rankDelta;
	private		MB_ScoreAck m_sentScoreOk;

	public	 	string m_urlSendPlayer	 = string.Empty;
	public	 	string m_urlGetLeaderBoard = string.Empty;
	public	 	string m_urlGetBestScores = string.Empty;

	void Start()
	{
		m_playerItems = new MB_PlayerItem[m_playersPerPage];
		
		for ( int i = 0 ; i < m_playerItems.Length ; i ++ )
		{
			m_playerItems[i] = new MB_PlayerItem();
		}

		GetLeaderBoardPlayers( 0 );
	}

	public void Reset()
	{
		for ( int i = 0 ; i < m_playerItems.Length ; i ++ )
		{
			m_playerItems[i].m_name = string.Empty;
			m_playerItems[i].m_rank = 	-1;
			m_playerItems[i].m_score = 	0;
			m_playerItems[i].m_cups = 	0;
		}
		
		m_pagesNb = 0;
	}
	
	
	public MB_PlayerItem[] GetPlayers()
	{
		return m_playerItems;
	}

	public int GetTotalPages()
	{
		return m_pagesNb;
	}


	public MB_ScoreAck GetSentScoreOk()
	{
		return m_sentScoreOk;
	}

	public int GetRankDelta()
	{
		return m_rankDelta;
	}

	
	public void ReadXML( string str , bool me )
	{
		int index = 	0;
		int xmlInt;

		XMLParser p = new XMLParser( str );

		while ( p.Read() )
		{
			if ( p.isOpeningTag )
			{
				if ( p.tagName.ToUpper() == "PAGES" )
				{
					if ( !me )
					{
						int.TryParse( p.content , out xmlInt );
						m_pagesNb = xmlInt;
					}
				}else
				if ( p.tagName.ToUpper() == "ENTRY" )
				{
					while ( p.Read( "ENTRY" ) )
					{
						if ( p.isOpeningTag )
						{
							if ( index >= 0 && index < m_playersPerPage )
							{
								if ( !me )
								{
									switch ( p.tagName.ToUpper() )
									{
										case "NAME" :				m_playerItems[index].m_name = p.content; 				break;
										case "RANK" : 				int.TryParse( p.content , out xmlInt ); m_playerItems[index].m_rank = xmlInt-1; 		break;
										case "SCORE" :				int.TryParse( p.content , out xmlInt ); m_playerItems[index].m_score = xmlInt; 			break;
										case "CUPS" :				int.TryParse( p.content , out xmlInt ); m_playerItems[index].m_cups = xmlInt; 			break;
									}
								}else
								{
									switch ( p.tagName.ToUpper() )
									{
										case "RANK" : 			int.TryParse( p.content , out xmlInt ); 	MB_PersistentData.m_instance.m_player.m_rank = xmlInt-1; break;
									}
								}
							}
						}
					}
					index ++;
				}
			}
		}
	}
	
	
	
	public void ReadXMLRank( string str )
	{
		int val;
		
		XMLParser p = new XMLParser( str );
		
		while ( p.Read() )
		{
			if ( p.isOpeningTag )
			{
				if ( p.tagName.ToUpper() == "INTERFACE" )
				{
					while ( p.Read( "INTERFACE" ) )
					{
						if ( p.isOpeningTag )
						{
							switch ( p.tagName.ToUpper() )
							{
								case "INCREASE" :				
									int.TryParse( p.content , out val );
									m_rankDelta = val;
									break;
								case "STATUS" :				
									if ( p.content == "200" )
									{
										m_sentScoreOk = MB_ScoreAck.MB_ScoreAck_Ok;
									}else if ( p.content == "405" )
									{
										if ((MB_PersistentData.m_instance.GetFaceBookId()).Length > 0 )
										{
												m_sentScoreOk = MB_ScoreAck.MB_ScoreAck_Sync;
												MB_PersistentData.m_instance.GetSynchro().getPlayerPrefs(String.Empty);
										}else
										{
											m_sentScoreOk = MB_ScoreAck.MB_ScoreAck_Ok;
										}
									}
									break;
							}
						}
					}
				}
			}
		}
	}
	
	public void ReadXMLLevels( string str )
	{
		int cWorld = 0;
		int cLevel = 0;
		int val;
		
		XMLParser p = new XMLParser( str );
		
		while ( p.Read() )
		{
			if ( p.isOpeningTag )
			{
				if ( p.tagName.ToUpper() == "WORLD-LEVEL" )
				{
					while ( p.Read( "WORLD-LEVEL" ) )
					{
						if ( p.isOpeningTag )
						{
							switch ( p.tagName.ToUpper() )
							{
								case "WORLD" :				
									int.TryParse( p.content , out cWorld );
									cWorld --;
									break;
								case "LEVEL" :				
									int.TryParse( p.content , out cLevel );
									cLevel --;
									break;
								case "NAME" :				
									if ( cWorld >= 0 && cWorld < MB_PersistentData.m_instance.m_worlds.Length &&
										 cLevel >= 0 && cLevel < MB_PersistentData.m_instance.m_worlds[cWorld].m_levels.Length )
									{
										MB_PersistentData.m_instance.m_worlds[cWorld].m_levels[cLevel].m_nameBest = p.content;
									}
									break;
								case "SCORE" :
									int.TryParse( p.content , out val );
									if ( cWorld >= 0 && cWorld < MB_PersistentData.m_instance.m_worlds.Length &&
										 cLevel >= 0 && cLevel < MB_PersistentData.m_instance.m_worlds[cWorld].m_levels.Length )
									{
										MB_PersistentData.m_instance.m_worlds[cWorld].m_levels[cLevel].m_scoreBest = val;
									}
									break;
							}
						}
					}
				}
			}
		}
	}

	
	
	

	
	IEnumerator GetDBBestScores( string url )
	{
		WWW www = new WWW( url );
		yield return www;
		
		
		// check for errors
		if (www.error == null)
		{
			ReadXMLLevels( www.text );
		}
	}
	
	public void GetDBBestScores()
	{
		StartCoroutine( GetDBBestScores( m_urlGetBestScores + "?w5=1" ) );
	}
	
	
	

	IEnumerator SendDBPlayer( string url )
	{
		m_sentScoreOk = MB_ScoreAck.MB_ScoreAck_None;

		WWW www = new WWW( url );
		yield return www;
		
		
		// check for errors
		if (www.error == null)
		{
			ReadXMLRank( www.text );
		}
	}
	
	public void SendPlayer( string code , string name , int score , int cups , int[] scores , int cWorld , int cLevel )
	{
		string platform = string.Empty;
		#if( UNITY_IPHONE )
		platform = "and"; 		
		#endif
		
		
		string urlArgs = string.Empty;
		int i;
		for ( i = 0 ; i < MB_PersistentData.m_instance.m_worlds.Length; i ++ )
		{
			urlArgs += "&w" + (i+1) + "=" + MB_PersistentData.m_instance.WorldGetGlobalScoreWorld(i);
			urlArgs += "&wc" + (i+1) + "=" + MB_PersistentData.m_instance.WorldGetglobalCups(i);
		}
		urlArgs += "&cl=" + (cWorld+1) + "," + (cLevel+1) + "," + MB_PersistentData.m_instance.m_worlds[cWorld].m_levels[cLevel].m_score;
		

		
		string hash = Utility_Misc.Md5Sum( score + 
		                                    "N" + MB_PersistentData.m_instance.WorldGetGlobalScoreWorld(0) + 
		                                    "4" + cups + 
		                                    "0" + MB_PersistentData.m_instance.WorldGetGlobalScoreWorld(1) + 
		                                    "p" + code + 
		                                    "L" + MB_PersistentData.m_instance.WorldGetGlobalScoreWorld(2) + 
		                                    "4" + name + 
		                                    "Y" + MB_PersistentData.m_instance.WorldGetGlobalScoreWorld(3) + 
											"#" + platform +
		                                    "-" + (cWorld+1) + "," + (cLevel+1) + "," + MB_PersistentData.m_instance.m_worlds[cWorld].m_levels[cLevel].m_score );

		string hash2 = Utility_Misc.Md5Sum( "N" + MB_PersistentData.m_instance.WorldGetGlobalScoreWorld(4) + 
		                                     "4" );
		
		StartCoroutine( SendDBPlayer( m_urlSendPlayer + "?code=" + code + 
		                                                "&name=" + Uri.EscapeDataString(name) + 
		                                                "&score=" + score + 
		                                                "&cups=" + cups + 
		             											"&platform=" + platform +
		                                                "&hash=" + hash + 
		                                                "&hash2=" + hash2 + 
		                                                "&version=" + MB_PersistentData.m_instance.m_version.Replace(" ",string.Empty) +
		                                                 urlArgs + 
		                                                 (!MB_PersistentData.m_instance.GetWorldBought()?"&world=" + (cWorld+1) : string.Empty ) ) );

		MB_PersistentData.m_instance.GetGameCenter().SendScore( score , scores );
	}
	
	
	
	
	IEnumerator GetDBLeaderBoardMe( string url )
	{
		WWW www = new WWW( url );
		yield return www;
		
		
		// check for errors
		if (www.error == null)
		{
			ReadXML( www.text , true );
		}
	}
	
	IEnumerator GetDBLeaderBoardPlayers( string url )
	{
		WWW www = new WWW( url );
		yield return www;
		
		
		// check for errors
		if (www.error == null)
		{
			Reset();
			ReadXML( www.text , false );
		}

		MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogExit();
	}
	
	
	public void GetLeaderBoardPlayers( int page , bool loading = false )
	{	
		string urlArgs = (!MB_PersistentData.m_instance.GetWorldBought()?"&world="+1 : string.Empty );

		if ( loading )
		{
			MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogInit();
		}
	
		StartCoroutine( GetDBLeaderBoardMe( m_urlGetLeaderBoard + "?mode=info&code=" + MB_PersistentData.m_instance.m_player.m_id + urlArgs ) );
		StartCoroutine( GetDBLeaderBoardPlayers( m_urlGetLeaderBoard + "?start=" + page * m_playersPerPage + urlArgs ) );
	}
	
}
