/*
 * A component holding a public item URL string and two private strings, all empty by default.
 */
using UnityEngine;

public class WebConnector : MonoBehaviour
{
	public  string m_urlItems					= string.Empty;
	private string m_facebookIdCode				= string.Empty;
	private string m_facebookId					= string.Empty;
}
