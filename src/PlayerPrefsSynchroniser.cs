/*
 * Keeps Unity PlayerPrefs in step with a per-player XML copy held on a web server. Start must run
 * first: it fills playerPrefsDictionary from a resource of 'key:Type' lines. That map lists the
 * keys that get synced and gives each key's type, in both directions. The getPlayerPrefs coroutine
 * downloads the file named by the stored player identifier and rewrites the local prefs, reporting
 * the outcome through the m_wellDone and m_ohmygod flags on MB_PersistentData. sendPlayerPrefs
 * posts each mapped key that exists locally, plus a Security digest of those keys and values.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class PlayerPrefsSynchroniser : MonoBehaviour
{
    public		string										applicationNameSpace;
	public		string										playerIdentifierFieldName;
	
	private		WebConnector								webConnectorClass;
	private		Dictionary<string, string>					playerPrefsDictionary										= new Dictionary<string, string>();
	private 	int 										m_retryCount;
	
	// Use this for initialization
	void Start ()
	{
        GameObject webConnector			= GameObject.Find("WebConnector");
		if(webConnector == null)
		{
			webConnectorClass			= null;	
		}
		else
		{
			webConnectorClass			= webConnector.GetComponent("WebConnector") as WebConnector;
		}
		
		// Only lines with exactly one ':' are kept, and a repeated key keeps its last type; e.g.
		// 'Score:Int' maps Score to Int.
		TextAsset playerPrefsKeysFile = (TextAsset)Resources.Load("Xml/playerPrefsKeysFile", typeof(TextAsset));
		StringReader playerPrefsStream = new StringReader(playerPrefsKeysFile.text);

		if (playerPrefsStream != null)
		{
			string line;
			while((line = playerPrefsStream.ReadLine()) != null)
			{
				string[] parts = line.Split(':');
				if(parts.Length == 2)
				{
					playerPrefsDictionary[parts[0]] = parts[1];	
				}
			}
		}
	}
	
	/// <summary>
	/// The argument is ignored. Both flags are cleared before the coroutine starts, so anything
	/// polling them sees neither result until the download ends.
	/// </summary>
	public void getPlayerPrefs(string str)
	{
        MB_PersistentData.m_instance.m_wellDone = false;
        MB_PersistentData.m_instance.m_ohmygod = false;
        StartCoroutine(getPlayerPrefs());
	}
	
	public IEnumerator getPlayerPrefs()
	{
		bool facebookIdFound = false;
		string playerIdentifier = PlayerPrefs.GetString(playerIdentifierFieldName);
		string faceBookId = MB_PersistentData.m_instance.GetFaceBookId();
		string playerPrefsFileURL = "https://www.gameservices.example/GMS/" + applicationNameSpace + "/playerPrefs/" + playerIdentifier + ".xml";
		WWW playerPrefsFileWWW = new WWW(playerPrefsFileURL);
		yield return playerPrefsFileWWW;

		// On success all local prefs are wiped. The identifier and the id read before the request
		// are then put back before the XML values are written.
		if ((playerPrefsFileWWW.error == null)&&(playerPrefsFileWWW.text != null)&&(playerPrefsFileWWW.text.Length > 0))
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetString(playerIdentifierFieldName, playerIdentifier);
			MB_PersistentData.m_instance.SetFaceBookId(faceBookId);
			String currentKey = null;
			XmlReader playerPrefsXmlReader = XmlReader.Create(new StringReader(playerPrefsFileWWW.text));
			// Each element name other than the root becomes the pending key, and the next text
			// node is its value; the key is then cleared. An unknown name is retried with '_'
			// turned into ' ', e.g. 'Best_Score' is looked up as 'Best Score'. Names that are
			// still unmapped are skipped.
			while (playerPrefsXmlReader.Read())
			{
				switch (playerPrefsXmlReader.NodeType)
				{
				case XmlNodeType.Element:
					if(playerPrefsXmlReader.Name.Equals("playerPrefs") == false)
					{
						currentKey = playerPrefsXmlReader.Name;
					}
					break;
				case XmlNodeType.Text:
					if (currentKey != null)
					{
						if(playerPrefsDictionary.ContainsKey(currentKey) == false)
						{
							currentKey = currentKey.Replace ("_", " ");
						}
						
						if(playerPrefsDictionary.ContainsKey(currentKey))
						{
							if(playerPrefsDictionary[currentKey] == "Int")
							{
								PlayerPrefs.SetInt(currentKey, int.Parse(playerPrefsXmlReader.Value));
							}	
							else if(playerPrefsDictionary[currentKey] == "String")
							{
								if( currentKey == "FacebookID")
									facebookIdFound = true;

								PlayerPrefs.SetString(currentKey, playerPrefsXmlReader.Value);
							}
							else if(playerPrefsDictionary[currentKey] == "Float")
							{
								PlayerPrefs.SetFloat(currentKey, float.Parse(playerPrefsXmlReader.Value));	
							}
						}
						currentKey = null;
					}
					break;
				}
			}	
			// If the XML had no FacebookID string, the id put back above is cleared.
			if(!facebookIdFound)
			{
				MB_PersistentData.m_instance.SetFaceBookId(string.Empty);
			}
			MB_PersistentData.m_instance.LoadPrefs();
			MB_PersistentData.m_instance.ChangeLanguage = true;
            MB_PersistentData.m_instance.m_wellDone = true;
            m_retryCount = 0;
        }
        else
        {
            // Allows up to two retries, each started as a new coroutine, so three attempts in all;
            // the counter resets after success or after giving up.
            if (m_retryCount < 2)
            {
                m_retryCount++;
                MB_PersistentData.m_instance.m_wellDone = false;
                MB_PersistentData.m_instance.m_ohmygod = false;
                StartCoroutine(getPlayerPrefs());
            }
            else
            {
                MB_PersistentData.m_instance.m_ohmygod = true;
                m_retryCount = 0;
            }
        }

        MB_PersistentData.m_instance.GetEtCaetera().LoadingDialogExit();
	}

	public IEnumerator sendPlayerPrefs()
	{
		WWWForm form = new WWWForm();
		string MD5 = string.Empty;
		string salt = "SALT_PLACEHOLDER";
		int index = 0;
		// The digest input starts with the salt's first character. Then, for each key present
		// locally, it appends the key, the next salt character, the value and the next salt
		// character; the salt index wraps at the salt's length. E.g. a single Int key Score=5 adds
		// 'Score'+salt[1]+'5'+salt[2]. Keys are taken in the dictionary's enumeration order.
		MD5 = MD5 + salt[0];
		foreach(KeyValuePair<string, string> playerPrefEntry in playerPrefsDictionary)
		{
			string playerPrefKey = playerPrefEntry.Key;
			if(PlayerPrefs.HasKey(playerPrefKey))
			{
				// A type other than Int, String or Float is posted with an empty value and adds
				// nothing to the digest.
				string playerPrefValue =  playerPrefsDictionary[playerPrefKey] == "Int" ? PlayerPrefs.GetInt(playerPrefKey).ToString() : playerPrefsDictionary[playerPrefKey] == "String" ? PlayerPrefs.GetString(playerPrefKey) : playerPrefsDictionary[playerPrefKey] == "Float" ? PlayerPrefs.GetFloat(playerPrefKey).ToString() : string.Empty;
				form.AddField(playerPrefKey, playerPrefValue);
				
				if(playerPrefsDictionary[playerPrefKey] == "Int")
				{
					MD5 = MD5 + playerPrefKey + salt[++index % salt.Length] + PlayerPrefs.GetInt(playerPrefKey) + salt[++index % salt.Length];
				}
				if(playerPrefsDictionary[playerPrefKey] == "String")
				{
					MD5 = MD5 + playerPrefKey + salt[++index % salt.Length] + PlayerPrefs.GetString(playerPrefKey) + salt[++index % salt.Length];
				}
				if(playerPrefsDictionary[playerPrefKey] == "Float")
				{
					MD5 = MD5 + playerPrefKey + salt[++index % salt.Length] + PlayerPrefs.GetFloat(playerPrefKey) + salt[++index % salt.Length];
				}
			}
		}
		form.AddField("Security", Utility_Misc.Md5Sum(MD5));
		WWW www = new WWW("https://www.gameservices.example/GMS/" + applicationNameSpace + "/playerprefs.php", form);
		yield return www;
	}
}
