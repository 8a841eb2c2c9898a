/*
 * Gets and confirms a server-side player code over HTTP, and moves saved progress between the
 * device and a Facebook account. Each request is a query string on m_urlGetPlayerId, sent from a
 * coroutine. Each reply is XML read with XMLParser for a CODE tag (the player code) and a STATUS
 * tag, where "200" counts as success. Results land in m_playerId, m_ackAnswer and m_ok, which
 * callers poll. A confirmed code is written to MB_PersistentData and saved. m_logout marks the
 * next SendRequest as a logout, so that its success branch wipes prefs and reloads the menus.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine;

public class MB_PlayerID : MonoBehaviour
{
	/// <summary>
	/// Polled result of the Facebook lookup or a transfer. None means reset or nothing decided. Ok
	/// is a status 200 whose code differs from the stored player id. Error is a 402 status or a
	/// network failure of the lookup. Error2 is a failed transfer or logout.
	/// </summary>
	public enum MB_AckAnswer {
		MB_AckAnswer_None = 0,
		MB_AckAnswer_Ok,
		MB_AckAnswer_Error,
		MB_AckAnswer_Error2
	};
	
	public string	m_urlGetPlayerId = string.Empty;
	string		m_playerId = string.Empty;
	MB_AckAnswer m_ackAnswer;
	/// <summary>
	/// False while a SendRequest call is waiting for its reply. It turns true once any reply or
	/// error arrives, whether the request succeeded or not.
	/// </summary>
	public bool m_ok;
	/// <summary>
	/// Set only by LogOut and cleared at the end of every SendRequest, so it applies to exactly one
	/// request.
	/// </summary>
	bool		m_logout;
	
	// Use this for initialization
	public void Start ()
	{
		;
	}
	
	/// <summary>
	/// Every opening CODE tag overwrites m_playerId, so the last one wins. If the reply has no CODE
	/// tag, the previous value stays.
	/// </summary>
	public void ReadXML (string str)
	{
		XMLParser xmlParser = new XMLParser (str);
		
		while (xmlParser.Read ()) {
			if (xmlParser.isOpeningTag) {
				if (xmlParser.tagName.ToUpper () == "CODE") {
					m_playerId = xmlParser.content;
				}
			}
		}	
	}
		
	/// <summary>
	/// Two-step handshake. First it asks for a code tied to this device id, then it sends that code
	/// back with action=confirm. The code is stored on the player and prefs are saved only if the
	/// confirm reply carries status 200. A failed first request or a missing code stops the process
	/// silently.
	/// </summary>
	IEnumerator GetPlayerID (string url)
	{
		string tmpUrl = url + 
						"?action=get" + 
						"&device=" + OpenUDIDBinding.getIdentifier();
		
		// Cleared first, so a failed request or a reply without CODE leaves it empty and the
		// confirm step is skipped.
		m_playerId = string.Empty;
		WWW www = new WWW (tmpUrl);
	
		yield return www;
		
		if (www.error == null) {
			ReadXML (www.text);
		}
		
		if (m_playerId.Length > 0) {
			tmpUrl = url + 
					"?action=confirm" + 
					"&code=" + m_playerId;
			www = new WWW (tmpUrl);
			
			yield return www;
			
			if (www.error == null && ReadXMLStatus (www.text)) {
				MB_PersistentData.m_instance.m_player.m_id = m_playerId;
				
				MB_PersistentData.m_instance.SavePrefs (false);
			}
		}
	}
	
	public void GetPlayerID ()
	{
		// The coroutine runs on this MonoBehaviour, so it stops if this GameObject is deactivated
		// or destroyed.
		StartCoroutine(GetPlayerID (m_urlGetPlayerId));
	}
	
	/// <summary>
	/// Tag order matters. CODE updates m_playerId before a later STATUS compares it with the stored
	/// id. If the server code equals the stored one, prefs are saved and m_ackAnswer stays
	/// unchanged. A status other than 200 or 402 also leaves m_ackAnswer unchanged.
	/// </summary>
	public void ReadXMLFaceBook (string str)
	{
		XMLParser xmlParser = new XMLParser (str);
		
		while (xmlParser.Read ()) {
			if (xmlParser.isOpeningTag) {
				if (xmlParser.tagName.ToUpper () == "CODE") {
					m_playerId = xmlParser.content;
					if (MB_PersistentData.m_instance.m_player.m_id == m_playerId) {
						MB_PersistentData.m_instance.SavePrefs (false);
					}
				} else if (xmlParser.tagName.ToUpper () == "STATUS") {
					if (xmlParser.content == "200") {
						if (MB_PersistentData.m_instance.m_player.m_id != m_playerId) {
							m_ackAnswer = MB_AckAnswer.MB_AckAnswer_Ok;
						}
					} else 	if (xmlParser.content == "402") {
						m_ackAnswer = MB_AckAnswer.MB_AckAnswer_Error;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true if any STATUS tag reads exactly "200". A later non-200 tag does not undo that,
	/// and an empty reply or one without tags gives false.
	/// </summary>
	public bool ReadXMLStatus (string str)
	{
		bool ret = false;
		XMLParser xmlParser = new XMLParser (str);
		
		while (xmlParser.Read ()) {
			if (xmlParser.isOpeningTag) {
				if (xmlParser.tagName.ToUpper () == "STATUS") {
					if (xmlParser.content == "200") {
						ret = true;
					}
				}
			}
		}	
		
		return ret;
	}
	
	public MB_AckAnswer GetAckAnswer ()
	{
		return m_ackAnswer;
	}
	
	public void SetAckAnswer (MB_AckAnswer val)
	{
		m_ackAnswer = val;
	}
	
	/// <summary>
	/// Import stores the last looked-up m_playerId under "Player_Id" and reloads prefs through the
	/// synchro object before sending the from=facebook transfer. The hash is built from the same
	/// device and Facebook ids that appear in the query.
	/// </summary>
	public void ImportFrom ()
	{
		MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogInit ();
		PlayerPrefs.SetString("Player_Id", m_playerId);
		MB_PersistentData.m_instance.GetSynchro ().getPlayerPrefs (string.Empty);
		
		string tmpStr = m_urlGetPlayerId + 
						"?action=transfer" + 
						"&from=facebook" + 
						"&facebook=" + MB_PersistentData.m_instance.GetFaceBookId() +
						"&device=" + OpenUDIDBinding.getIdentifier () +
						"&hash=" + Utility_Misc.Md5Sum("Nfacebook4" 
														+ OpenUDIDBinding.getIdentifier () 
														+ "0" 
														+ MB_PersistentData.m_instance.GetFaceBookId() 
														+ "p");
		
		StartCoroutine(SendRequest (tmpStr));
	}
	
	/// <summary>
	/// Saves local prefs before the from=phone transfer, so the progress being exported is current.
	/// </summary>
	public void ExportTo ()
	{
		MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogInit ();
		MB_PersistentData.m_instance.SavePrefs (false);
	
		string tmpStr = m_urlGetPlayerId + 
						"?action=transfer" + 
						"&from=phone" + 
						"&facebook=" + MB_PersistentData.m_instance.GetFaceBookId() +
						"&device=" + OpenUDIDBinding.getIdentifier () +
						"&hash=" + Utility_Misc.Md5Sum("Nphone4" 
														+ OpenUDIDBinding.getIdentifier () 
														+ "0"
														+ MB_PersistentData.m_instance.GetFaceBookId() 
														+ "p");
		
		StartCoroutine(SendRequest (tmpStr));
	}
	
	/// <summary>
	/// Set before the coroutine starts, because SendRequest reads it only after the reply arrives.
	/// </summary>
	public void LogOut ()
	{
		m_logout = true;
		string tmpStr = m_urlGetPlayerId + 
						"?action=logout" + 
						"&facebook=" + MB_PersistentData.m_instance.GetFaceBookId() +
						"&device=" + OpenUDIDBinding.getIdentifier () +
						"&hash=" + Utility_Misc.Md5Sum("N" + OpenUDIDBinding.getIdentifier () 
														+ "4"
														+ MB_PersistentData.m_instance.GetFaceBookId() 
														+ "0");

		StartCoroutine(SendRequest (tmpStr));
	}
	
	/// <summary>
	/// Shared by import, export and logout. It closes the loading dialog in every case, including
	/// for LogOut, which opens none.
	/// </summary>
	IEnumerator SendRequest (string url)
	{
		m_ok = false;
		WWW www = new WWW (url);
	
		yield return www;
		
		m_ok = true;
		
		MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogExit ();

		bool ok = www.error == null && ReadXMLStatus (www.text);
		// A successful logout signs out of the social network, deletes all PlayerPrefs and reruns
		// MB_PersistentData.Start. It then sets the settings menu state and reloads "Menus". A
		// successful transfer leaves m_ackAnswer as it was.
		if (m_logout && ok) {
			MB_PersistentData.m_instance.GetSocialNetwork().LogOut ();
			PlayerPrefs.DeleteAll ();
			MB_PersistentData.m_instance.Start ();			
			MB_PersistentData.m_instance.m_menuState = MB_Menu.MB_MenuState.MB_MenuStateSettings;
			// home menu
			MB_PersistentData.m_instance.LoadLevel ("Menus", true);		
		} else if (!ok) {
			m_ackAnswer = MB_AckAnswer.MB_AckAnswer_Error2;				
		}
		m_logout = false;
	}
	
	/// <summary>
	/// Sends the Facebook id, the device id and the currently stored player code. m_ackAnswer is
	/// reset to None first, so a network error shows up as Error. The loading dialog is always
	/// closed at the end.
	/// </summary>
	IEnumerator GetPlayerIDFromFaceBook (string url)
	{
		string tmpUrl = url + 
						"?action=get" +
						"&facebook=" + MB_PersistentData.m_instance.GetFaceBookId() +
						"&device=" + OpenUDIDBinding.getIdentifier () +
						"&code=" + MB_PersistentData.m_instance.m_player.m_id;
		
		m_ackAnswer = MB_AckAnswer.MB_AckAnswer_None;
		WWW www = new WWW (tmpUrl);
		yield return www;
		
		if (www.error == null) {
			ReadXMLFaceBook (www.text);
		} else {
			m_ackAnswer = MB_AckAnswer.MB_AckAnswer_Error;			
		}
		
		MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogExit ();
	}
	
	/// <summary>
	/// Called from MB_SocialNetwork.RetrieveFacebookId once the Facebook id is known.
	/// </summary>
	public void GetPlayerIDFromFaceBook()
	{
		StartCoroutine(GetPlayerIDFromFaceBook (m_urlGetPlayerId));
	}
}
