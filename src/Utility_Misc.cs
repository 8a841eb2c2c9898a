/*
 * Static helpers for a Unity GUI laid out on a virtual 640x960 screen: child lookup, streaming
 * asset paths and texture loading, string and time formatting, an MD5 hex digest, and scaled or
 * rotated drawing. The shared rects connect the drawing helpers. GetDimension maps a rect from
 * m_screenRect space into m_screenRectWindowCur. That rect starts at zero size and has to be set
 * to the real drawing area before drawing, or every mapped size comes out zero. DrawText and the
 * rotation helpers build on that mapping and undo the GUI state they change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class Utility_Misc
{
	public static Rect								m_screenRect			= new Rect(0,0,640.0f,960.0f);
	public static Rect								m_screenRectWindow		= new Rect(0,0,640.0f,960.0f);
	public static Rect								m_screenRectWindowCur	= new Rect(0,0,0,0);
	
	// ==================================================================================================================================
	// Get Child Objects
	// ==================================================================================================================================
	public static GameObject[] GetChildren(GameObject obj)
	{
		// Returns direct children only, in transform order; an object with no children gives an
		// empty array.
		GameObject[]								children				= new GameObject[obj.transform.childCount];
		
		int count															= obj.transform.childCount;		
		for(int iLoop=0;iLoop<count;iLoop++)
		{
			children[iLoop]											= obj.transform.GetChild(iLoop).gameObject;
		}
		
		return children;
	}
	
	/// <summary>
	/// Exact name match on direct children only; the first match wins, and null is returned if
	/// there is none.
	/// </summary>
	public static GameObject FindChildByName(Transform transform, string name)
	{
		int count															= transform.childCount;
		for(int iLoop=0;iLoop<count;iLoop++)
		{
			Transform child													= transform.GetChild(iLoop);
			if(child.gameObject.name == name)
			{
				return child.gameObject;
			}
		}
		return null;
	}
	
	public static List<GameObject> FindChildrenByName(Transform transform, string name)
	{
		List<GameObject>							children				= new List<GameObject>();
		
		int count															= transform.childCount;
		for(int iLoop=0;iLoop<count;iLoop++)
		{
			Transform childTransform										= transform.GetChild(iLoop);
			// Matches by substring: 'btn' matches both 'btn_ok' and 'okbtn', and an empty name
			// matches every child.
			if(childTransform.gameObject.name.IndexOf(name) >= 0)
			{
				children.Add(childTransform.gameObject);
			}
		}
		
		return children;
	}
	
	// ==================================================================================================================================
	// Resources / StreamingAssets
	// ==================================================================================================================================
	
	public static string GetStreamingAssetPath()
	{
		// Returns a URL prefix for the platform's streaming assets: the Raw folder on iOS, a jar:
		// URL into the package on Android, and StreamingAssets under dataPath on other platforms.
		switch(Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
			return "file://" + Application.dataPath + "/Raw/";
		case RuntimePlatform.Android:
			return "jar:file://" + Application.dataPath + "!/assets/";
		}
		
		return "file://" + Application.dataPath + "/StreamingAssets/";
	}
	
	/// <summary>
	/// Loads '&lt;name&gt;.asb', sets the named texture as the material's main texture, then
	/// unloads the bundle with false so the loaded texture stays alive.
	/// </summary>
	private static IEnumerator GetAssetBundleTexture(Material mat, string name, string texture)
	{
		WWW www																= new WWW(GetStreamingAssetPath() + name + ".asb");
		
		yield return www;
		
		Texture2D thisTexture												= www.assetBundle.Load(texture) as Texture2D;
		
		mat.SetTexture("_MainTex", thisTexture);
		
		www.assetBundle.Unload(false);
	}
	
	public static void InstantiateMaterial(GameObject obj, Material mat, string path, string name, int index, bool fromResources)
	{
		// The texture name is pre_NN, e.g. 'hero', 3 gives 'hero_03'. From Resources it is loaded
		// from path plus that name. Otherwise the bundle has the same name as the texture and is
		// loaded by a coroutine on a MonoBehaviour of obj, so the texture is set a few frames
		// later.
		string location																= fromResources ? path : GetCharacterStr(name, index);
		string textureName																= GetCharacterStr(name, index);
		
		if(fromResources)
		{
			mat.SetTexture("_MainTex", Resources.Load(location + textureName) as Texture);
		}
		else
		{
			obj.GetComponent<MonoBehaviour>().StartCoroutine(GetAssetBundleTexture(mat, location, textureName));
		}
	}
	
	// ==================================================================================================================================
	// String handling
	// ==================================================================================================================================
	
	public static string GetCharacterStr(string pre, int index)
	{
		// d2 pads to at least two digits: 3 gives '_03' and 123 gives '_123'.
		return pre + "_" + index.ToString("d2");
	}
	
	// ==================================================================================================================================
	// Screen Dimensions
	// ==================================================================================================================================
	
	public static Rect GetDimension(Rect position)
	{
		// Scales each value by the ratio of current size to design size, then adds the window
		// origin. Example: design 640x960 and window (0,80,320,480) map x 320 to 160 and y 480 to
		// 240+80=320.
		return new Rect(position.x / m_screenRect.width * m_screenRectWindowCur.width + m_screenRectWindowCur.x,
				        position.y / m_screenRect.height * m_screenRectWindowCur.height + m_screenRectWindowCur.y,
				        position.width / m_screenRect.width * m_screenRectWindowCur.width,
				        position.height / m_screenRect.height * m_screenRectWindowCur.height);
	}
	
	public static Rect GetDimensionInv(Rect position)
	{
		// Scales from current size back to design size without removing the window origin; e.g.
		// with a 320 wide window, x 160 maps to 320.
		return new Rect(position.x / m_screenRectWindowCur.width * m_screenRect.width,
				        position.y / m_screenRectWindowCur.height * m_screenRect.height,
				        position.width / m_screenRectWindowCur.width * m_screenRect.width,
				        position.height / m_screenRectWindowCur.height * m_screenRect.height);
	}
	
	public static Rect UpdateDimension(Rect position)
	{
		return GetDimension(position);
	}
	
	public static Rect UpdateDimension(Rect position, Rect inside)
	{
		// Makes position relative to inside's origin before mapping, e.g. x 100 inside a rect at x
		// 40 is mapped as 60.
		position.x														-= inside.x;
		position.y														-= inside.y;
		
		return GetDimension(position);
	}
	
	// ====================== FindObjectOfType & FindObjectsOfType ====================
	public static T FindObjectOfType<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}
	
	public static T[] FindObjectsOfType<T>() where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)) as T[];
	}
	
	// ====================== SMALL SCREEN ===========================================
	public enum MB_ScreenSize
	{
		MB_Small,
		MB_Medium,
		MB_Big
	}
	
	public static MB_ScreenSize SmallScreen()
	{
		// Sorts the screen by pixel width: up to 320 is small, up to 480 is medium, and anything
		// wider is big.
		if(Screen.width <= 320)
		{
			return MB_ScreenSize.MB_Small;
		}
		else if(Screen.width <= 480)
		{
			return MB_ScreenSize.MB_Medium;
		}
		
		return MB_ScreenSize.MB_Big;
	}
	
	// ====================== OLDDEVICE ==============================================
	//
	// Use this function if the game becomes too slow on old devices.
	// If the function returns true, then you need to reduce the quality of the game in this function.
	// If the function returns false, then keep the current quality of the game in this function.
	
	public static bool OldDevice()
	{
		bool oldDevice														= false;
		
		return oldDevice;
	}


	public static string SetValidAlphaNumeric(string str)
	{
		string strRetour													= string.Empty;
		
		for (int iLoop = 0; iLoop < str.Length; iLoop++)
		{
			// Keeps Unicode letters and digits and drops everything else: 'a-b 1!' becomes 'ab1'.
			if (!char.IsLetter (str [iLoop]) && !char.IsNumber (str [iLoop]))
			{
				strRetour													+= string.Empty;
			} else
			{
				strRetour													+= str [iLoop];
			}
		}
		return strRetour;
	}

	public static string Md5Sum(string str)
	{
		string strRetour													= string.Empty;
		UTF8Encoding encoding												= new UTF8Encoding();
		Byte[] encodedBytes													= encoding.GetBytes(str);
		
		MD5CryptoServiceProvider md5											= new MD5CryptoServiceProvider();
		Byte[] originalBytes												= md5.ComputeHash(encodedBytes);
		
		for(int iLoop=0;iLoop<originalBytes.Length;iLoop++)
		{
			// Each byte becomes two lowercase hex digits, e.g. 10 becomes '0a', so the 16-byte
			// hash gives 32 characters.
			strRetour														+=  Convert.ToString(originalBytes[iLoop], 16).PadLeft(2, '0');
		}
		
		return strRetour.PadLeft(32, '0');
	}
	

	public static void DrawText(Rect rect, string str, GUIStyle style, bool shadow, int decalX, int decalY, Color color, Color colorShadow, TextAnchor anchor, Vector3 scale)
	{
		Color textColor;
		TextAnchor savedAlignment;
		Rect position;
		
		// The caller's style is changed in place, so its color and alignment are saved here and
		// restored at the end, along with GUI.matrix.
		textColor					= style.normal.textColor;
		savedAlignment				= style.alignment;
		
		Matrix4x4 savedMatrix       = GUI.matrix;
		
		// The scale matrix would also scale the window offset. So the rect is made window-relative
		// and then offset by origin/scale, which scaling turns back into the origin. Example:
		// origin x 100, scale 2: x 150 becomes 50+50=100 and is drawn near 200, i.e. 100 plus
		// 2×50.
		rect.x						-= Utility_Misc.m_screenRectWindowCur.x;
		rect.y						-= Utility_Misc.m_screenRectWindowCur.y;
		
		GUI.matrix					*= Matrix4x4.TRS(Vector3.one, Quaternion.identity, scale);
		
		rect.x						+= Utility_Misc.m_screenRectWindowCur.x / scale.x;
		rect.y						+= Utility_Misc.m_screenRectWindowCur.y / scale.y;
		
		style.alignment				= anchor;
		
		// The shadow is drawn first, shifted by decalX and decalY, so the main text is drawn over
		// it.
		if(shadow == true)
		{
			position 				= rect;
			position.x				+= decalX;
			position.y				+= decalY;
			
			style.normal.textColor	= colorShadow;
			GUI.Label				(position, str, style);
		}
		
		position 					= rect;
		
		style.normal.textColor		= color;
		GUI.Label					(position, str, style);
		
		style.alignment				= savedAlignment;
		style.normal.textColor		= textColor;
		
		GUI.matrix 					= savedMatrix;
	}
	
	public static void DrawTextRotation(Rect position, Rect decal, float angle, string text, GUIStyle style)
	{
		Vector2 pivotPoint								= new Vector2();
		Rect tempRect									= new Rect();
		
		// The pivot is position shifted by decal.x only and mapped to screen space. Rotating by
		// -angle after the label puts the GUI rotation back for later calls.
		pivotPoint.x									= position.x - decal.x;
		pivotPoint.y									= position.y;
		
		tempRect.x										= pivotPoint.x;
		tempRect.y										= pivotPoint.y;
		tempRect										= UpdateDimension(tempRect);
		
		pivotPoint.x									= tempRect.x;
		pivotPoint.y									= tempRect.y;
		
		GUIUtility.RotateAroundPivot(angle, pivotPoint);
		GUI.Label(UpdateDimension(position, decal), text, style );
		GUIUtility.RotateAroundPivot(-angle, pivotPoint);
	}
	
	public static void DrawTextureRotation(Rect position, Rect decal, float angle, Texture2D texture)
	{
		Vector2 pivotPoint								= new Vector2();
		
		Rect tempRect									= new Rect();
		Rect tempRectWindow								= Utility_Misc.m_screenRectWindowCur;
		
		// The pivot is the texture's centre less decal. The window origin is zeroed only for that
		// mapping and then restored, so the pivot is scaled but not offset.
		pivotPoint.x									= position.x + position.width / 2 - decal.x;
		pivotPoint.y									= position.y + position.height / 2 - decal.y;
		
		tempRect.x										= pivotPoint.x;
		tempRect.y										= pivotPoint.y;
		
		Utility_Misc.m_screenRectWindowCur.x			= Utility_Misc.m_screenRectWindowCur.y = 0;
		
		tempRect										= UpdateDimension(tempRect);
		Utility_Misc.m_screenRectWindowCur				= tempRectWindow;
		
		pivotPoint.x									= tempRect.x;
		pivotPoint.y									= tempRect.y;
		
		Rect nPosition									= position;
		// Width and height are both scaled by the height ratio, which keeps the texture's aspect;
		// the rect is then recentred on the pivot. Example: a window 480 high on a 960 design
		// turns 100x50 into 50x25.
		nPosition.width									= position.width * Utility_Misc.m_screenRectWindowCur.height / Utility_Misc.m_screenRect.height;
		nPosition.height								= position.height * Utility_Misc.m_screenRectWindowCur.height / Utility_Misc.m_screenRect.height;
		nPosition.x										= pivotPoint.x - nPosition.width / 2;
		nPosition.y										= pivotPoint.y - nPosition.height / 2;
		
		GUIUtility.RotateAroundPivot(angle, pivotPoint);
		GUI.DrawTexture(nPosition, texture);
		GUIUtility.RotateAroundPivot(-angle, pivotPoint);
	}

	public static int CastFloatToInt(float val)
	{
		// Truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
		return (int)val;
	}
	
	public static string FormatString(string str, int width)
	{
		string strReturn = string.Empty;
		
		// Left-pads with zeros up to width; a string already that long or longer comes back
		// unchanged. ('7', 3) gives '007'.
		for(int iLoop = 0; iLoop < width - str.Length; iLoop ++)
		{
			strReturn += "0";
		}
		strReturn += str;
		
		return strReturn;
	}

	public static bool IsLetter(char chr)
	{
		// Checks ASCII letters only, unlike char.IsLetter used in SetValidAlphaNumeric.
		if( (chr >= 'a' && chr <= 'z') || (chr >= 'A' && chr <= 'Z') )
		{
			return true;
		}
		
		return false;
	}
	
	public static bool IsNumber(char chr)
	{
		if( (chr >= '0' && chr <= '9') )
		{
			return true;
		}
		
		return false;
	}
	
	public static string ConvertTimeString(float seconds, bool millisecs)
	{
		// Example: 125.5 seconds gives minute 2, second 5 and millisecond 500, so '02:05', or
		// '02:05:500' with millisecs.
		int minute		= CastFloatToInt(seconds / 60);	
		int second		= CastFloatToInt(seconds - minute * 60);
		int milliSecond	= CastFloatToInt((seconds - minute * 60 - second) * 1000);
		return FormatString(string.Empty + minute, 2) + ":" + FormatString(string.Empty + second, 2) + (millisecs ? ":" + FormatString(string.Empty + milliSecond, 3) : string.Empty);
	}
}
