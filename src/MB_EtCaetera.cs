/*
 * Wraps native Android dialogs (alerts, text prompts, progress and review requests) and keeps a
 * short list of push and news messages, plus a status message that clears itself after a while.
 * Only the persistent-data object, or any object when none exists yet, attaches the
 * EtceteraAndroidManager and subscribes to its alert and prompt events. Alert results come back
 * through AlertButtonClickedEvent, which compares the clicked label with the labels stored by
 * AlertText. News is fetched as XML, parsed into parallel id and text lists, and its read state is
 * stored in PlayerPrefs per id. Movie and trailer URLs are fetched from XML the same way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MB_EtCaetera : MonoBehaviour
{
  public string m_itunesUrl = string.Empty;
  public string m_androidAppName = string.Empty;
  public string m_appKey = string.Empty;
  public string m_appSecret = string.Empty;
  public float m_messageTimeMax = 3f;  
  public int m_messagesNbMax = 3;
  
  public string m_newsXml = string.Empty;

  public string m_urlMoviePlayer = string.Empty;
  public string m_movieUrl = "http://www.caltabex.com/GMS/Common/test.mp4";
  public string m_trailerUrl = string.Empty;
  
  private GameObject m_etCaetera;
  private float m_timer;
  private bool m_quit;

  private List<int> m_messagesId = new List<int>();
  private List<string> m_messages = new List<string>();
  private string m_message = string.Empty;

  private string m_buttonPositive = string.Empty;
  private string m_buttonNegative = string.Empty;
  
  public void Start()
  {
    m_etCaetera = Utility_Misc.FindChildByName(transform, "EtCaetera");
    // Event handlers are static, so they are subscribed only once: by the persistent instance, or
    // by this object when no persistent instance has been set yet.
    if(MB_PersistentData.m_instance == null ||
       MB_PersistentData.m_instance == GetComponent<MB_PersistentData>())
    {
      m_etCaetera.AddComponent<EtceteraAndroidManager>();
      EtceteraAndroidManager.alertButtonClickedEvent += AlertButtonClickedEvent;
      EtceteraAndroidManager.promptFinishedWithTextEvent += PromptFinishedWithTextEvent;
      SetBadgeCount(0);
    }
  }

  public void OnDestroy()
  {
    // Removes the handlers added in Start when this object is the persistent instance.
    if(MB_PersistentData.m_instance == GetComponent<MB_PersistentData>())
    {
      EtceteraAndroidManager.alertButtonClickedEvent -= AlertButtonClickedEvent;
      EtceteraAndroidManager.promptFinishedWithTextEvent -= PromptFinishedWithTextEvent;
    }
  }
  
  public void AskForReview()
  {
    // The title and message come from the localized text table through GetText.
    EtceteraAndroid.askForReview(
      2,
      0,
      24,
      MB_PersistentData.m_instance.GetText(99),
      MB_PersistentData.m_instance.GetText(100),
      m_androidAppName);
  }

  public void LoadingDialogInit()
  {
    EtceteraAndroid.showProgressDialog("Loading", "Please wait...");
  }

  public void LoadingDialogExit()
  {
    EtceteraAndroid.hideProgressDialog();
  }

  /// <summary>
  /// The button labels are stored because the alert callback returns only the label text. A click
  /// is treated as positive when it equals the ok label.
  /// </summary>
  public void AlertText(string title, string message, string ok, string cancel, bool quit = false)
  {
    m_buttonPositive = ok;
    m_buttonNegative = cancel;
    m_quit = quit;
    EtceteraAndroid.showAlert(title, message, ok, cancel);
  }
  
  public void InputText(string title, string message, string str)
  {
    // The entered text arrives later through PromptFinishedWithTextEvent.
    EtceteraAndroid.showAlertPrompt(title, message, string.Empty, str, "ok", "cancel");
  }

  /// <summary>
  /// Restarting the timer gives each new message the full m_messageTimeMax before Update clears it.
  /// </summary>
  public void SetMessage(string str)
  {
    m_message = str;
    m_timer = 0f;
  }

  public List<string> GetPushMessages()
  {
    return m_messages;
  }
  
  public void ClearPushMessages()
  {
    SetBadgeCount(0);
    NewsAddReadAll();
  }
  
  public void SetBadgeCount(int nb)
  {
  }
  
  public void RemoteRegistrationSucceeded(string msg)
  {
    SetMessage("RemoteRegistrationSucceeded." + msg);
  }

  public void RemoteRegistrationFailed(string msg)
  {
    SetMessage("RemoteRegistrationFailed." + msg);
  }

  public void UrbanAirshipRegistrationSucceeded()
  {
    SetMessage("UrbanAirshipRegistrationSucceeded.");
  }

  public void UrbanAirshipRegistrationFailed(string msg)
  { 
    SetMessage("UrbanAirshipRegistrationFailed." + msg);
  }

  public void RemoteNotificationReceived(Hashtable alert)
  {
    SetMessage("RemoteNotificationReceived : " + alert);
    
    // Only entries whose key reads "alert" in any letter case are kept as messages.
    foreach (DictionaryEntry de in alert)
    {
      if (de.Key.ToString().ToUpper() == "ALERT")
        m_messages.Add(de.Value.ToString());
    }    
    // Trims the oldest messages from the front. Example: with a cap of 3 and 5 messages,
    // RemoveRange(0, 2) drops the first two.
    if(m_messages.Count > m_messagesNbMax)
      m_messages.RemoveRange(0, m_messages.Count - m_messagesNbMax);
    SetBadgeCount(m_messages.Count);
  }
  
  public void AlertButtonClickedEvent(string input)
  {
    SetMessage("AlertButtonClickedEvent: " + input);

    // On a positive click the app quits if the alert was opened with quit set; otherwise it closes
    // the store's out-of-order window. The flag is then reset so later alerts don't quit.
    if(input == m_buttonPositive)
    {
      if(m_quit)
        Application.Quit();
      else
        MB_PersistentData.m_instance.GetStoreKit().SetOutOfOrderWindow(false);
      m_quit = false;
    }
  }

  public void PromptFinishedWithTextEvent(string input)
  {
    SetMessage("singleFieldPromptTextEntered: " + input);
		
		// An empty entry keeps the current name, but the first-time input flag is set in either
		// case.
		if(input.Length > 0)
		{
    	MB_PersistentData.m_instance.m_input = MB_PersistentData.m_instance.m_player.m_name = input;
    }
    MB_PersistentData.m_instance.SetFirstTimeInput(1);
  }
  
  public void Update()
  {
    // The timer runs only while a message is shown, and SetMessage with an empty string ends it.
    if(m_message.Length > 0)
    {
      m_timer += Time.deltaTime;
      if(m_timer >= m_messageTimeMax)
        SetMessage(string.Empty);
    }    
  }
  
  /// <summary>
  /// Each ID tag sets the id used by the CONTENT tags that follow it, and the id carries over
  /// between PUSH_REQUEST blocks. A missing or unparsable ID leaves 0, because TryParse writes 0 on
  /// failure.
  /// </summary>
  public void ReadXML(string str)
  {
    int id = 0;
    
    XMLParser parser = new XMLParser(str);
    while(parser.Read())
    {
      if(parser.isOpeningTag && parser.tagName.ToUpper() == "PUSH_REQUEST")
      {
        while(parser.Read("PUSH_REQUEST"))
        {
          if(parser.isOpeningTag)
          {
            switch(parser.tagName.ToUpper())
            {
              case "ID":
                int.TryParse(parser.content, out id);
                break;
              case "CONTENT":
                // Content is dropped once the cap is reached or when its id has already been
                // added, so duplicate ids keep their first text.
                if(m_messages.Count < m_messagesNbMax && !NewsAlreadyExists(id) && !m_messagesId.Contains(id))
                {
                  m_messagesId.Add(id);
                  m_messages.Add(parser.content);
                }
                break;
            }
          } 
        }
      }
    }
  }

  public void NewsAddRead(int index)
  {
    // Add news read in the player prefs
    PlayerPrefs.SetInt("News_" + m_messagesId[index].ToString("d4"), 1);
  }
  
  public void NewsAddReadAll()
  {
    for(int i = 0 ; i < m_messagesId.Count ; i++)
      NewsAddRead(i);
  }
  
  public bool NewsAlreadyExists(int id)
  {
    return false;
  }

  private IEnumerator NewsGet(string str)
  {
    // The player id is appended as an alias query parameter, so m_newsXml is expected to contain a
    // query string already.
    WWW www = new WWW(str + "&alias=" + MB_PersistentData.m_instance.m_player.m_id);
    yield return www;
    // The lists are cleared only after a successful download, so a failed request keeps the
    // previous news.
    if(www.error == null)
    {
      m_messagesId.Clear();
      m_messages.Clear();
      ReadXML(www.text);
    }
  }
  
  public void NewsGet()
  {
    StartCoroutine(NewsGet(m_newsXml));
  }

  public int GetNewsNewNb()
  {
    int result = 0;
    for(int i = 0 ; i < m_messagesId.Count ; i++)
    {
      // An id counts as new when its key is missing or still 0.
      if(PlayerPrefs.GetInt("News_" + m_messagesId[i].ToString("d4"), 0) == 0)
        result++;
    }
    return result;
  }

  public void ReadXMLMovie(string str, bool trailer)
  {
    XMLParser parser = new XMLParser(str);
    while(parser.Read())
    {
      if(parser.isOpeningTag && parser.tagName.ToUpper() == "VIDEO")
      {
        // If several URL tags appear, the last one read wins.
        while(parser.Read("VIDEO"))
        {
          if(parser.isOpeningTag)
          {
            switch(parser.tagName.ToUpper())
            {
              case "URL":
                if(!trailer)
                  m_movieUrl = parser.content;
                else
                  m_trailerUrl = parser.content;
                break;
            }
          } 
        }
      }
    }
  }

  private IEnumerator GetDBMovieUrl(string url, string name)
  {
    // An empty name fetches the bare URL for the main movie. Otherwise the name and the language
    // suffix are appended together as one query value, and the result is treated as a trailer.
    WWW www = new WWW(url + (name.Length > 0 ? "?name=" + name + MB_PersistentData.m_instance.GetLanguage() : string.Empty));
    yield return www;
    if(www.error == null)
      ReadXMLMovie(www.text, name.Length > 0); 
  }
  
  public void GetDBMovieUrl(string name = "")
  {
    // The target URL is cleared first, so GetMovieURL returns empty until the response arrives.
    if(name.Length == 0)
      m_movieUrl = string.Empty;
    else
      m_trailerUrl = string.Empty;
    StartCoroutine(GetDBMovieUrl(m_urlMoviePlayer, name));
  }

  public string GetMovieURL()
  {
    return m_movieUrl;
  }
  
  public void PlayMovieURL(bool trailer)
  {
    // The main movie is forced to landscape during playback and set back to portrait afterward.
    // Trailers keep the current orientation.
    if(!trailer)
      Screen.orientation = ScreenOrientation.LandscapeLeft;
    iPhoneUtils.PlayMovieURL(trailer ? m_trailerUrl : m_movieUrl, Color.black);
    if(!trailer)
      Screen.orientation = ScreenOrientation.Portrait;
  } 
}
