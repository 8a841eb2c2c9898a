/*
 * Holds a short status message that the platform callback methods set and that Update clears after
 * m_messageTimeMax seconds. The leaderboard and achievement checks always return false, and the
 * score, achievement, display and show methods have empty bodies. Start and OnDestroy only look up
 * the "GameCenter" child and compare this object with the persistent instance.
 */
using UnityEngine;

public class MB_GameCenter : MonoBehaviour 
{
  public float m_messageTimeMax = 3f;

  private float m_timer;
  private string m_message = string.Empty;
  private GameObject m_gameCenter;
  
  public void Start()
  {
    m_gameCenter = Utility_Misc.FindChildByName(transform, "GameCenter");
    if(MB_PersistentData.m_instance != null &&
       MB_PersistentData.m_instance == GetComponent<MB_PersistentData>())
    {
    }
  }

  public void OnDestroy()
  {
    if(MB_PersistentData.m_instance == GetComponent<MB_PersistentData>())
    {
    }
  }

  public void SetMessage(string str)
  {
    m_message = str;
    m_timer = 0f;
  }

  public bool IsLeaderBoardEnable()
  {
    return false;
  }
  
  public bool IsAchievementEnable()
  {
    return false;
  }
    
  public void SendScore(int score, int[] scores)
  {
  }
  
  public void SendAchievement(int index, bool val)
  {
  }

  public void ShowLeaderBoard()
  {
  }

  public void ShowAchievements()
  {
  }

	public void PlayerAuthenticated()
	{
		// After authentication, leaderboard titles and achievement metadata are requested; their
		// results arrive through CategoriesLoaded and AchievementMetadataLoaded.
		GameCenterBinding.loadLeaderboardTitles();
		GameCenterBinding.retrieveAchievementMetadata();
		SetMessage("PlayerAuthenticated.");
	}

	public void PlayerFailedToAuthenticate( string error )
	{
		SetMessage("PlayerFailedToAuthenticate : " + error);
	}

	public void PlayerLoggedOut()
	{
		SetMessage("PlayerLoggedOut.");
	}

	public void CategoriesLoaded()
	{
		SetMessage("CategoriesLoaded.");
	}

	public void ReportScoreFailed( string error )
	{
		SetMessage("ReportScoreFailed : " + error);
	}
	
  public void ReportScoreFinished( string category )
	{
		SetMessage("ReportScoreFinished : " + category);
	}

	public void AchievementMetadataLoaded()
	{
		SetMessage("AchievementMetadataLoaded.");
	}
	
  public void ReportAchievementFailed( string error )
	{
		SetMessage("ReportAchievementFailed : " + error);
	}
	
  public void ReportAchievementFinished( string identifier )
	{
		SetMessage("ReportAchievementFinished : " + identifier);
	}
  
  public void Update()
  {
    // The timer runs only while a message is set; SetMessage with an empty string stops it.
    if(m_message.Length > 0)
    {
      m_timer += Time.deltaTime;
      if(m_timer >= m_messageTimeMax)
        SetMessage(string.Empty);
    }    
  }
  
  public void OnGUIDisplay(bool leaderBoard)
  {
  }
}
