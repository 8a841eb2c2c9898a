/*
 * Fetches one ad description from the ad server as JSON, copies it into AdData objects, and shows
 * a single fixed image ad as a clickable banner centred at the top of the screen. Start launches
 * getAd. getAd checks the top-level keys, fills slot, results and caps, then starts displayAd,
 * which sizes the banner from the slot and downloads its image. OnGUI draws the banner every frame
 * while displayBanner is set and opens bannerURL on click. Until displayAd runs, bannerWidth and
 * bannerHeight are zero. AdData, AdSlot, AdResult and AdCaps are plain field holders mirroring the
 * JSON keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Script Swelen.
/// </summary>
public class Swelen : MonoBehaviour
{
	/// <summary>
	/// Identifiant du slot publicitaire de swelen (celui du site mobile: http://mobile.swelen.com/.) + affichage/masquage de la bannière.
	/// </summary>
	public string 				slotIdentifier;
	/// <summary>
	/// Variable globale de stockage des données retournées par le site mobile swélèn.
	/// </summary>
	private AdData				adData;
	/// <summary>
	/// largeur de la bannière swélèn.
	/// </summary>
	private int 				bannerWidth;
	/// <summary>
	/// hauteur de la bannière swélèn.
	/// </summary>
	private int 				bannerHeight;
	/// <summary>
	/// texture de la bannière swélèn.
	/// </summary>
	private Texture2D 			bannerTexture;
	/// <summary>
	/// url de redirection de la bannière swélèn.
	/// </summary>
	private string 				bannerURL;
	/// <summary>
	/// Affichage / masquage de la bannière.
	/// </summary>
	public bool 				displayBanner								= true;
	
	/// <summary>
	/// Appel de l'initialisation.
	/// </summary>
	public void Start()
	{
		StartCoroutine(getAd());
	}
	
	/// <summary>
	/// Update.
	/// </summary>
	private void Update ()
	{
	}
	
	/// <summary>
	/// Accesseur de la texture de la bannière swélèn.
	/// </summary>
	/// <returns>The texture.</returns>
	public Texture2D GetTexture()
	{
		return bannerTexture;
	}
	
	/// <summary>
	/// Accesseur de l'url de redirection de la bannière swélèn.
	/// </summary>
	/// <returns>The url.</returns>
	public string GetUrl()
	{
		return bannerURL;
	}
	
	/// <summary>
	/// Affichage de la bannière swélèn.
	/// </summary>
	private void OnGUI()
	{
		if(displayBanner)
		{
			// Subtracting the width and halving centres the banner, e.g. a 640 wide screen and a
			// 320 wide banner give x 160. The empty GUIStyle has no background, so only the
			// texture is drawn.
			if(GUI.Button(new Rect((Screen.width - bannerWidth)/2, 0, bannerWidth, bannerHeight), bannerTexture, new GUIStyle() ))
			{
				Application.OpenURL(bannerURL);
			}
		}
	}
	
	/// <summary>
	/// Coroutine initialisation.
	/// </summary>
	private IEnumerator getAd()
	{
		// The query carries slotIdentifier and the device identifier from OpenUDIDBinding.
		WWW iPhoneBannerFile = new WWW("http://thx.swelen.com/mobileServe?response=mixed&slot_uid=" + slotIdentifier + "&client_uid=" + OpenUDIDBinding.getIdentifier() + "&build=unity");
		
		yield return iPhoneBannerFile;

		// A request error ends the coroutine with nothing set, so OnGUI keeps drawing a zero-size
		// button.
		if (iPhoneBannerFile.error == null)
		{
			Hashtable adDataHashTable	= MiniJSON.jsonDecode(iPhoneBannerFile.text) as Hashtable;
			adData					= new AdData();
			
			// A missing top-level key, or an empty slot object below, ends the coroutine before
			// displayAd is started; adData is left as a fresh, unfilled AdData.
			if(	adDataHashTable == null ||
			adDataHashTable.Count == 0 ||
			adDataHashTable.ContainsKey("slot") == false ||
			adDataHashTable.ContainsKey("results") == false ||
			adDataHashTable.ContainsKey("caps") == false ||
			adDataHashTable.ContainsKey("nb_ads") == false ||
			adDataHashTable.ContainsKey("method") == false )
			{
				yield break;
			}
			
			Hashtable slot			= adDataHashTable["slot"] as Hashtable;
			adData.slot				= new AdSlot();
			
			if(slot.Count == 0)
			{
				yield break;
			}
			
			adData.slot.position			= (string)slot["position"];
			// JSON numbers arrive boxed as double, so each one is unboxed as double before
			// narrowing to int; e.g. 50.0 becomes 50.
			adData.slot.activity_percent	= (int)(double)slot["activity_percent"];
			adData.slot.width				= (string)slot["width"];
			adData.slot.activity_refresh	= (int)(double)slot["activity_refresh"];
			adData.slot.click_notification_url = (string)slot["click_notification_url"];
			adData.slot.resizable			= (string)slot["resizable"];
			adData.slot.height				= (string)slot["height"];
			adData.slot.offset_x			= (int)(double)slot["offset_x"];
			adData.slot.offset_y			= (int)(double)slot["offset_y"];
			adData.slot.type				= (string)slot["type"];
			
			ArrayList results		= adDataHashTable["results"] as ArrayList;
			adData.results			= new List<AdResult>();
			int count				= 0;
			
			// Results are appended in server order, and count is the index of the entry just
			// added. displayAd only uses results[0], the first ad sent.
			foreach(Hashtable result in results)
			{
				adData.results.Add(new AdResult());
				adData.results[count].ad_contextual_content	= (string)result["ad_contextual_content"];
				adData.results[count].ad_type				= (string)result["ad_type"];					/* Open Graph vertical (? - probably depreciated) ad_type + signifie que c'est une bannière + (cf: http://www.thx.fr/wiki/index.php/Affichage_Clik_Server). */
				adData.results[count].ad_destination_url	= (string)result["ad_destination_url"];
				adData.results[count].ad_object_url_alt		= (string)result["ad_object_url_alt"];
				adData.results[count].ad_html 				= (string)result["ad_html"];
				adData.results[count].ad_object_type		= (string)result["ad_object_type"];				/* image */
				adData.results[count].ad_format				= (string)result["ad_format"];					/* size = taille de l'image (ex: 468x60 pixels) ou interstitial */
				adData.results[count].open_url_detector		= (string)result["open_url_detector"];			/* null = detection automatique sinon URL commencant par... */
				adData.results[count].open_alert_message	= (string)result["open_alert_message"];			/* Message de notification avant redirection vers le site de l'annonceur. */
				adData.results[count].overlay_countdown		= (int)(double)result["overlay_countdown"];		/* - A destination des bannières interstitielle. */
				adData.results[count].open_alert_title		= (string)result["open_alert_title"];			/* A destination / en complement de open_alert_message. */
				adData.results[count].ad_object_url			= (string)result["ad_object_url"];				/* URL du visuel de la bannière. */
				adData.results[count].open_alert_cancel		= (string)result["open_alert_cancel"];			/* A destination / en complement de open_alert_message. */
				adData.results[count].id_adcreate_ad		= (int)(double)result["id_adcreate_ad"];		/* Identifiant en base de donnée (à remonter en comptabilisation d'affichage). */
				adData.results[count].open_alert_ok			= (string)result["open_alert_ok"];				/* A destination / en complement de open_alert_message. */
				count ++;
			}
			
			Hashtable caps			= adDataHashTable["caps"] as Hashtable;
			adData.caps				= new AdCaps();
			adData.caps.id								= (string)caps["id"];
			adData.caps.model_name						= (string)caps["model_name"];
			adData.caps.max_image_height				= (int)(double)caps["max_image_height"];
			adData.caps.resolution_height				= (int)(double)caps["resolution_height"];
			adData.caps.max_image_width					= (int)(double)caps["max_image_width"];
			adData.caps.preferred_markup				= (string)caps["preferred_markup"];			/* Open Graph vertical (? - probably depreciated), indique le format d'information (ici xml) à traiter par le téléphone. */
			adData.caps.brand_name						= (string)caps["brand_name"];
			adData.caps.resolution_width				= (int)(double)caps["resolution_width"];
			
			// nb_ads and method decide in displayAd whether anything is shown.
			adData.nb_ads			= (int)(double)adDataHashTable["nb_ads"];
			adData.method			= (string)adDataHashTable["method"];
			
			StartCoroutine(displayAd());
		}
	}
	
	/// <summary>
	/// Affichage du visuel publicitaire.
	/// </summary>
	private IEnumerator displayAd()
	{
		// Only one ad in a 'fixed' slot is handled. The slot's width and height strings are parsed
		// as the banner size (e.g. '320' and '50'). A texture is downloaded only for the 'put'
		// method with an image object; any other case leaves the banner without a texture.
		if(adData.nb_ads == 1 && adData.slot.type == "fixed")
		{
			bannerWidth								= int.Parse(adData.slot.width);
			bannerHeight							= int.Parse(adData.slot.height);
			
			if(adData.method == "put" && adData.results[0].ad_object_type == "image")
			{
				WWW iPhoneBannerFile 				= new WWW(adData.results[0].ad_object_url);
				
				yield return iPhoneBannerFile;
				
				// The destination URL is set even when the image download fails, so clicking the
				// empty banner area still opens it.
				if (iPhoneBannerFile.error == null)
				{
					bannerTexture					= iPhoneBannerFile.texture;
				}
				bannerURL							= adData.results[0].ad_destination_url;
			}
		}
	}
}

/// <summary>
/// Launch XML Api Variables.
/// </summary>
public class AdData
{
	public AdSlot				slot;
	public List<AdResult>		results;
	public AdCaps				caps;
	/// <summary>
	/// displayAd requires this to be exactly 1.
	/// </summary>
	public int					nb_ads;
	public string				method;
}

/// <summary>
/// Launch XML Slot Variables.
/// </summary>
public class AdSlot
{
	public string				resizable;
	public int					activity_refresh;
	/// <summary>
	/// Width and height stay the strings the server sent and are parsed only in displayAd.
	/// </summary>
	public string				width;
	public string				click_notification_url;
	public int					offset_x;
	public int					offset_y;
	public string				position;
	public string				height;
	/// <summary>
	/// Must be 'fixed' for displayAd to size and load the banner.
	/// </summary>
	public string				type;
	public int					activity_percent;
}

/// <summary>
/// Launch XML Element Variables.
/// </summary>
public class AdResult
{
	public string				open_alert_ok;
	public string				ad_format;
	public string				open_alert_cancel;
	public string				ad_object_type;
	public string				ad_type;
	public int					id_adcreate_ad;
	public string				ad_html;
	public int					overlay_countdown;
	public string				open_alert_title;
	public string				ad_destination_url;
	public string				ad_contextual_content;
	public string				ad_object_url;
	public string				ad_object_url_alt;
	public string				open_alert_message;
	public string				open_url_detector;
}

/// <summary>
/// Launch XML Caps Variables.
/// </summary>
public class AdCaps
{
	/// <summary>
	/// Filled from the 'caps' object in getAd; the int fields are narrowed from JSON doubles.
	/// </summary>
	public int					resolution_width;
	public int					resolution_height;
	public int					max_image_width;
	public string				brand_name;
	public string				preferred_markup;
	public string				id;
	public int					max_image_height;
	public string				model_name;
}
