/*
 * Shows a banner ad in lite builds to players who do not own the MB_BonusTypePub bonus. Start, in
 * lite builds on the singleton's object only, adds the plugin manager, subscribes to its events
 * and initialises it with the Android id and secret. InitAd picks a banner size from the screen
 * width and places it on the bottom edge. DisplayAd requests an ad, GetDisplayAdResponseEvent
 * shows it centred horizontally, and CloseAd removes the banner. InitAd should run before the ad
 * response. Otherwise m_adSize is zero and the ad is placed at half the screen width and y 0.
 */
using UnityEngine;
using System.Collections;

public class MB_TapJoy : MonoBehaviour
{
	private float		m_timer;
	
	public string 		m_tapJoyIPhoneID = string.Empty;
	public string 		m_tapJoyIPhoneSecret = string.Empty;
	public string 		m_tapJoyAndroidID = string.Empty;
	public string 		m_tapJoyAndroidSecret = string.Empty;
	
	public float		m_messageTimeMax = 3.0f;
	
	private string		m_message = string.Empty;
	
	GameObject			 m_tapJoy;
	
	/// <summary>
	/// Set by InitAd and read when the ad response arrives.
	/// </summary>
	Vector2				m_adSize = Vector2.zero;
	int					m_adPositionY;
	
	// Use this for initialization
	public void Start ()
	{
		m_tapJoy = Utility_Misc.FindChildByName(transform, "TapJoy");
		
		if (MB_PersistentData.m_instance.m_applicationLite) {
			if ( (MB_PersistentData.m_instance == null) || 
				(MB_PersistentData.m_instance == gameObject.GetComponent<MB_PersistentData>()) ){
			
				m_tapJoy.AddComponent<TapjoyAndroidManager>();
				
				TapjoyAndroidManager.featuredAppDidLoadEvent += FeaturedAppDidLoadEvent;
				TapjoyAndroidManager.getSpendPointsResponseEvent += GetSpendPointsResponseEvent;
				TapjoyAndroidManager.getSpendPointsResponseFailedEvent += GetSpendPointsResponseFailedEvent;
				
				TapjoyAndroidManager.getDisplayAdResponseEvent += GetDisplayAdResponseEvent;
				TapjoyAndroidManager.getDisplayAdResponseFailedEvent += GetDisplayAdResponseFailedEvent;
			
				
				TapjoyAndroid.init (m_tapJoyAndroidID, m_tapJoyAndroidSecret, false);
			}
		}
	}
	
	public void OnDestroy ()
	{
		if (MB_PersistentData.m_instance.m_applicationLite) {
			if (MB_PersistentData.m_instance == gameObject.GetComponent<MB_PersistentData>()) {
				// Removes the banner before unsubscribing, still limited to lite builds on the
				// singleton's object.
				CloseAd ();
				TapjoyAndroidManager.featuredAppDidLoadEvent -= FeaturedAppDidLoadEvent;
				TapjoyAndroidManager.getSpendPointsResponseEvent -= GetSpendPointsResponseEvent;
				TapjoyAndroidManager.getSpendPointsResponseFailedEvent -= GetSpendPointsResponseFailedEvent;
				
				TapjoyAndroidManager.getDisplayAdResponseEvent -= GetDisplayAdResponseEvent;
				TapjoyAndroidManager.getDisplayAdResponseFailedEvent -= GetDisplayAdResponseFailedEvent;
			}
		}
	}
	
	public void SetMessage(string str)
	{
		m_message = str;
		m_timer = 0.0f;
	}
	
	// Tap Joy Handlers
	public void FeaturedAppDidLoadEvent(Hashtable obj)
	{
		if (obj != null) {
			// Expects a "name" entry in a non-null table.
			SetMessage("FeaturedAppDidLoadEvent: " + obj["name"].ToString());
		} else {
			SetMessage("FeaturedAppDidLoadEvent: No featured app data.");
		}
	}
	
	public void GetSpendPointsResponseEvent(string message)
	{
		SetMessage("TapPointsSpent: ");
	}
	
	public void GetSpendPointsResponseFailedEvent(string message)
	{
		SetMessage("SpendTapPointsFailed.");
	}
	
	public void GetDisplayAdResponseEvent()
	{
		SetMessage("GetDisplayAdResponseEvent.");
		// Centres the banner horizontally. At a width of 400, (400 - 320) / 2 puts it at x 40.
		TapjoyAndroid.showDisplayAd((Screen.width-(int)m_adSize.x)/2, m_adPositionY);
	}
	
	public void GetDisplayAdResponseFailedEvent(string message)
	{
		SetMessage("DisplayAdResponseFailed: " + message);
	}
	
	public void InitAd()
	{
		if ( (MB_PersistentData.m_instance.m_applicationLite) && 
			(!MB_PersistentData.m_instance.IsBonusOwned(MB_Bonus.MB_BonusType.MB_BonusTypePub)) ) {
			
			// Width thresholds choose the largest standard size that fits. For example, a 400 by
			// 800 screen gives 320 by 50 with the top at 800 - 50 = 750.
			if (Screen.width<320) {
				m_adSize = new Vector2 (240,35); 
			} else if (Screen.width<480) {
				m_adSize = new Vector2 (320, 50) ;
			} else if (Screen.width<640) {
				m_adSize = new Vector2 (480,50); 
			} else {
				m_adSize = new Vector2 (640,75) ;
			}
			
			m_adPositionY = Screen.height-(int)m_adSize.y;
		}
	}
	
	public void DisplayAd()
	{
		// Same lite-and-no-bonus check as InitAd and CloseAd, so a player who owns the bonus never
		// requests an ad.
		if ( (MB_PersistentData.m_instance.m_applicationLite) && 
			(!MB_PersistentData.m_instance.IsBonusOwned(MB_Bonus.MB_BonusType.MB_BonusTypePub)) ) {
			TapjoyAndroid.getDisplayAd();
		}
	}
	
	public void CloseAd()
	{
		if ( (MB_PersistentData.m_instance.m_applicationLite) && 
			(!MB_PersistentData.m_instance.IsBonusOwned(MB_Bonus.MB_BonusType.MB_BonusTypePub)) ) {
			TapjoyAndroid.destroyBanner();
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// Display the message !
		if (m_message.Length > 0) {
			m_timer += Time.deltaTime;
			if (m_timer>=m_messageTimeMax) {
				SetMessage(string.Empty);
			}
		}
	}
	
	public void OnGUIDisplay ()
	{
	}
}
