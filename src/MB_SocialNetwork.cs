/*
 * Wraps the Android Facebook and Twitter plugins to log in, post a share message, or fetch the
 * Facebook user id. Start adds the plugin managers to named children and subscribes to their
 * static events. OnDestroy unsubscribes. Both happen only on the object holding the
 * MB_PersistentData singleton, or in Start when no singleton exists yet. A share stores the
 * message, opens a login dialog if needed, then polls the session with Invoke up to m_retryNb
 * times, m_retryDelay seconds apart. Event handlers report status through SetMessage, cancel
 * polling and set the post-succeeded flags. In connect mode the Facebook reply from /me/ feeds its
 * id to MB_PlayerID.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MB_SocialNetwork : MonoBehaviour
{
	private bool		m_isLoginFacebook;
	private bool		m_isLoginTwitter;
	private bool		m_twitterDialog;
	
	/// <summary>
	/// Seconds since the last SetMessage. Update clears the message once this reaches
	/// m_messageTimeMax.
	/// </summary>
	private float		m_timer;
	
	public string 		m_faceBookAppID = string.Empty;
	public string 		m_twitterKey = string.Empty;
    public string 		m_twitterSecret = string.Empty;
	public string 		m_twitterFlags = string.Empty;
	public string 		m_itunesLink = string.Empty;
	public string 		m_androidLink = string.Empty;
	public string 		m_appIconPath = string.Empty;
	
	private string 		m_userName = string.Empty;
	private string 		m_userPass = string.Empty;
	private string 		m_strMessage = string.Empty;
	private string 		m_strAppName = string.Empty;
	private string 		m_strCaption = string.Empty;
	private string 		m_message = string.Empty;
	
	private GameObject	m_faceBook;
	private GameObject	m_twitter;
	
	/// <summary>
	/// Attempts in the current poll cycle. It is reset by a new post, a successful send or
	/// ResetPost.
	/// </summary>
	private int			m_faceBookRetryNb;
	private int			m_twitterRetryNb;
	
	private bool		m_faceBookPostSucceed;
	private bool		m_twitterPostSucceed;
	
	/// <summary>
	/// True when FacebookShare was called with connect. The flow then fetches the profile instead
	/// of posting, and the failure handlers close the loading dialog.
	/// </summary>
	private bool		m_faceBookJustConnect;
	
	public float		m_messageTimeMax = 3.0f;
	/// <summary>
	/// Delay in seconds between session checks. With the defaults 3 and 4, a share checks four
	/// times over about nine seconds before giving up.
	/// </summary>
	public int			m_retryDelay = 3;
	public int			m_retryNb = 4;
	
	// Use this for initialization
	public void Start ()
	{
		m_faceBook = Utility_Misc.FindChildByName(transform, "FaceBook_SocialNetwork");
		m_twitter = Utility_Misc.FindChildByName(transform, "Twitter_SocialNetwork");

		// The plugin events are static, so each subscribing copy would get every event. Limiting
		// subscription to the singleton's object keeps a single set of handlers.
		if ( (MB_PersistentData.m_instance == null) || 
			(MB_PersistentData.m_instance == gameObject.GetComponent<MB_PersistentData>()) ){
			m_faceBook.AddComponent<FacebookAndroidManager>();
			m_twitter.AddComponent<TwitterAndroidManager>();
			
			FacebookAndroidManager.authDidSucceedEvent += AuthDidSucceedEvent;
			FacebookAndroidManager.authDidFailEvent += FacebookLoginFailed;
			FacebookAndroidManager.graphRequestDidSucceedEvent += GraphRequestDidSucceedEvent;
			FacebookAndroidManager.graphRequestDidFailEvent += GraphRequestDidFailEvent;
			
			TwitterAndroidManager.loginDidSucceedEvent += LoginDidSucceedEvent;
			TwitterAndroidManager.loginDidFailEvent += LoginDidFailEvent;
			TwitterAndroidManager.requestSucceededEvent += RequestSucceededEvent;
			TwitterAndroidManager.requestFailedEvent += RequestFailedEvent;
		}

	}
	
	public void OnDestroy ()
	{
		// Mirrors the condition in Start so that only the subscribing instance unsubscribes.
		if (MB_PersistentData.m_instance == gameObject.GetComponent<MB_PersistentData>())
		{
			FacebookAndroidManager.authDidSucceedEvent -= AuthDidSucceedEvent;
			FacebookAndroidManager.authDidFailEvent -= FacebookLoginFailed;
			FacebookAndroidManager.graphRequestDidSucceedEvent -= GraphRequestDidSucceedEvent;
			FacebookAndroidManager.graphRequestDidFailEvent -= GraphRequestDidFailEvent;
			
			TwitterAndroidManager.loginDidSucceedEvent -= LoginDidSucceedEvent;
			TwitterAndroidManager.loginDidFailEvent -= LoginDidFailEvent;
			TwitterAndroidManager.requestSucceededEvent -= RequestSucceededEvent;
			TwitterAndroidManager.requestFailedEvent -= RequestFailedEvent;
		}
	}
	
	public void LogOut()
	{
		FacebookAndroid.logout();
	}
	
	public string GetUserName ()
	{
		return m_userName;
	}
	
	public void SetUserName (string name)
	{
		m_userName = name;
	}
	
	public string GetUserPass ()
	{
		return m_userPass;
	}
	
	public void SetUserPass (string pass)
	{
		m_userPass = pass;
	}
	
	public bool GetLoginFacebook ()
	{
		return m_isLoginFacebook;
	}
	
	public void SetLoginFacebook (bool val)
	{
		m_isLoginFacebook = val;
	}
	
	public bool GetLoginTwitter ()
	{
		return m_isLoginTwitter;
	}
	
	public void SetLoginTwitter (bool val)
	{
		m_isLoginTwitter = val;
	}
	
	public bool GetTwitterDialog ()
	{
		return m_twitterDialog;
	}
	
	public void SetTwitterDialog (bool val)
	{
		m_twitterDialog = val;
	}
	
	public bool GetFaceBookPostSucceed ()
	{
		return m_faceBookPostSucceed;
	}
	
	public void SetFaceBookPostSucceed (bool val)
	{
		m_faceBookPostSucceed = val;
	}
	
	public bool GetTwitterPostSucceed ()
	{
		return m_twitterPostSucceed;
	}
	
	public void SetTwitterPostSucceed (bool val)
	{
		m_twitterPostSucceed = val;
	}
	
	public void SetMessage (string str)
	{
		m_message = str;
		m_timer = 0.0f;
	}
	
	/// <summary>
	/// Cancels a pending Invoke retry and clears the counter and login flag for one network. Every
	/// plugin handler calls it, so a late poll does not start another round after the plugin has
	/// answered.
	/// </summary>
	public void ResetPost(bool facebook)
	{
		if (facebook) {
			m_faceBookRetryNb = 0;
			m_isLoginFacebook = false;
			CancelInvoke("PostOnFacebook");			
		} else {
			m_twitterRetryNb = 0;
			m_isLoginTwitter = false;
			CancelInvoke("PostOnTwitter");						
		}
	}
	
	public bool IsLoginFaceBook ()
	{
		return m_isLoginFacebook;
	}
	
	public bool IsLoginTwitter ()
	{
		return m_isLoginTwitter;
	}
	
	public void SendMessageFaceBook()
	{
		// Posts target the app's feed path built from m_faceBookAppID, as well as /me/feed.
		string graphAction = "/" + m_faceBookAppID + "/feed";
		
		// Character index 0 gives m_appIconPath + "Character01.png", and index 9 gives
		// "Character010.png".
		string picStr = m_appIconPath + "Character0" + (MB_PersistentData.m_instance.GetCharacter () + 1).ToString ()  + ".png";
		Dictionary<string,string> parameters = new Dictionary<string, string> ();
		
		// Post mode sends the same parameters to both feeds. Connect mode sends an empty GET to
		// /me/, and the success event routes that reply to RetrieveFacebookId.
		if (!m_faceBookJustConnect) {
			parameters ["message"] = m_strMessage;
			parameters ["name"] = m_strAppName;
			parameters ["link"] = MB_PersistentData.m_caltabexFaceBook;
			parameters ["picture"] = picStr;
			parameters ["caption"] = m_strCaption;
			FacebookAndroid.graphRequest("/me/feed", "POST", parameters );
			
			FacebookAndroid.graphRequest (graphAction, "POST", parameters);
		} else {
			FacebookAndroid.graphRequest ("/me/", "GET", parameters);
		}
	}
	
	// Message to share !
	public void PostOnFacebook(string str, string appName, string caption)
	{
		// Kept in fields because retries via Invoke call the parameterless overload, which cannot
		// take arguments.
		m_strMessage = str;
		m_strAppName = appName;
		m_strCaption = caption;
		
		m_faceBookRetryNb = 0;
		PostOnFacebook ();
	}
	
	public void PostOnFacebook()
	{
		// Counts before checking. With m_retryNb 4, checks 1 to 3 reschedule and check 4 gives up
		// with a message and clears m_isLoginFacebook.
		m_faceBookRetryNb++;
		if (!FacebookAndroid.isSessionValid ()) {
			// Cancelled first so that repeated calls never leave more than one pending retry.
			CancelInvoke("PostOnFacebook");
			if (m_faceBookRetryNb < m_retryNb) {
				Invoke("PostOnFacebook", m_retryDelay);
			} else {
				SetMessage ("Unable to login to FaceBook.");
				m_isLoginFacebook = false;
			}

			return;
		}
		
		SendMessageFaceBook();
		
		m_faceBookRetryNb = 0;
	}
	
	/// <summary>
	/// Marks a login in progress, initialises the plugin with the app id and shows the login dialog
	/// only when no session is valid. Polling then starts at once.
	/// </summary>
	public void FacebookShare(string str, string appName, string caption, bool connect = false)
	{
		m_faceBookJustConnect = connect;
		m_isLoginFacebook = true;
		
		FacebookAndroid.init (m_faceBookAppID);
		if (!FacebookAndroid.isSessionValid ()) {
			FacebookAndroid.showLoginDialog (new string[] { "read_stream", "publish_stream" });
		}
		
		PostOnFacebook (str, appName, caption);
	}

	public void SendMessageTwitter()
	{
		// The text always ends with m_twitterFlags and the "#Android" tag.
		TwitterAndroid.postUpdate( m_strMessage + " " + m_twitterFlags + " #Android");
	}
	
	/// <summary>
	/// Same flow as FacebookShare: initialise with key and secret, show the login dialog if not
	/// logged in, then poll.
	/// </summary>
	public void TwitterShareIn(string str)
	{
		m_isLoginTwitter = true;

		TwitterAndroid.init(m_twitterKey,m_twitterSecret);
		if (!TwitterAndroid.isLoggedIn()) {
			TwitterAndroid.showLoginDialog();				
		}
				
		PostOnTwitter(str);
	}
	
	public void TwitterShare(string str)
	{
		m_isLoginTwitter = true;

		TwitterShareIn (str);
	}

	public void PostOnTwitter(string str)
	{
		m_strMessage = str;
		m_twitterRetryNb = 0;
		PostOnTwitter ();
	}

	/// <summary>
	/// Same counting and retry scheme as PostOnFacebook, keyed on TwitterAndroid.isLoggedIn.
	/// </summary>
	public void PostOnTwitter()
	{
		m_twitterRetryNb++;
		if (!TwitterAndroid.isLoggedIn()) {
			CancelInvoke("PostOnTwitter");
			if (m_twitterRetryNb < m_retryNb) {
				Invoke("PostOnTwitter", m_retryDelay);
			} else {
				SetMessage ("Unable to login to Twitter.");
				m_isLoginTwitter = false;				
			}

			return;
		}
		
		SendMessageTwitter();
		
		m_twitterRetryNb = 0;
	}
	
	// Facebook handlers
	public void AuthDidSucceedEvent ()
	{
		SetMessage("FaceBook : Success to authenticate.");
		// ResetPost cancels the pending poll before sending directly, so this send replaces the
		// polled one.
		ResetPost (true);
		SendMessageFaceBook();
	}
	
	public void FacebookLoginFailed (string str)
	{
		SetMessage("FaceBook : Failed to authenticate.");
		ResetPost (true);
		
		if (m_faceBookJustConnect) {
			MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogExit();
		}
	}

	/// <summary>
	/// In connect mode, o is the /me/ reply and is handed on to read the id. Otherwise only the
	/// post-succeeded flag is set.
	/// </summary>
	public void GraphRequestDidSucceedEvent(object o)
	{
		SetMessage("FaceBook : Message successfully posted.");
		ResetPost (true);
		
		if (!m_faceBookJustConnect) { // We share with facebook
			m_faceBookPostSucceed = true;
		}
		
		if (m_faceBookJustConnect) { // We connect with FaceBook
			RetrieveFacebookId(o);		
		}
	}
	
	public void FacebookReceivedCustomRequest()
	{
		SetMessage("FacebookReceivedCustomRequest : Success.");
		ResetPost (true);
	}
	
	public void GraphRequestDidFailEvent(string str)
	{
		SetMessage("FaceBook : Failed to post message.");
		ResetPost (true);
		
		m_faceBookPostSucceed = false; // We share with facebook if failed
		if (m_faceBookJustConnect) {
			MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogExit();
		}
	}	
	
	// Twitter handlers
	public void LoginDidSucceedEvent(string str)
	{
		SetMessage("Twitter : Successs to authenticate.");
		ResetPost (false);
		SendMessageTwitter();
	}
	
	public void LoginDidFailEvent(string str)
	{
		SetMessage("Twitter : Failed to authenticate.");
		ResetPost (false);
	}
	
	public void RequestSucceededEvent(object o)
	{
		SetMessage("Twitter : Message successfully posted.");
		ResetPost (false);
		m_twitterPostSucceed = true; // We share with Tweeter
	}
	
	public void RequestFailedEvent(object o)
	{
		SetMessage("Twitter : Failed to post message.");
		ResetPost (false);
		m_twitterPostSucceed = false; // We share with Tweeter if failed
	}
	
	public void RetrieveFacebookId (object o)
	{
		// Expects the reply as a Hashtable and matches its key "ID" without regard to case. On a
		// match it stores the id and starts the player-code lookup, which closes the loading
		// dialog.
		Hashtable dico = (Hashtable)o;
		foreach (System.Collections.DictionaryEntry entry in dico) {
			if (entry.Key.ToString ().ToUpper () == "ID") {
				MB_PersistentData.m_instance.SetFaceBookId (entry.Value.ToString ());
				MB_PersistentData.m_instance.GetPlayerID ().GetPlayerIDFromFaceBook ();
			}
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Display the message !
		if (m_message.Length > 0) {
			// Runs only while a message is shown. Clearing it through SetMessage also resets the
			// timer.
			m_timer += Time.deltaTime;
			if (m_timer>=m_messageTimeMax) {
				SetMessage(string.Empty);
			}
		}
	}
	
	public void OnGUIDisplay (GUIStyle style, string str)
	{
	}
}
