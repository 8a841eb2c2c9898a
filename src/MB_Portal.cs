using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Portal.
/// </summary>
public class MB_Portal : MonoBehaviour 
{
	/// <summary>
	/// Type of the portal.
	/// </summary>
	public enum MB_PortalType
	{
		MB_PortalTypeFront,
		MB_PortalTypeSide
	}
	
	public MB_PortalType m_type;
	public MB_Portal m_connectedPortal;
	public float m_speedRotation;
	public float m_speedScale;
	public float m_radius;
	public Vector3 m_normalScale = Vector3.zero;
	public Vector3 m_deltaScale = Vector3.zero;
	public bool m_destroy;
	public bool m_enable = true;
	public List<MB_Portal> m_activate = new List<MB_Portal>(); // activate these portals after use
	
	private bool m_goesThroughPortal;
	private float m_goesThroughTimer;
	
	private float m_angle;
	private float m_delta;
	
	/// <summary>
	/// Start use for initializations.
	/// </summary>
	public void Start()
	{
		string portalBitmap = string.Empty;
		switch(m_type)
		{
		case MB_PortalType.MB_PortalTypeFront:
			if(m_connectedPortal == null)
			{
				// Every branch loads the same bitmap today; the connection checks only decide
				// which branch runs.
				portalBitmap = "PortalFront_01";	
			}
			else if(m_connectedPortal.m_connectedPortal == null)
			{
				portalBitmap = "PortalFront_01";	
			}
			else
			{
				portalBitmap = "PortalFront_01";
			}
			break;
			
		case MB_PortalType.MB_PortalTypeSide:
			if(m_connectedPortal == null)
			{
				portalBitmap = "PortalSide_01";	
			}
			else if(m_connectedPortal.m_connectedPortal == null)
			{
				portalBitmap = "PortalSide_01";	
			}
			else
			{
				portalBitmap = "PortalSide_01";
			}
			break;
		}
		renderer.material.mainTexture = Resources.Load("Bitmaps/Portals/" + portalBitmap) as Texture2D;
	}
	
	/// <summary>
	/// Sets the goes through the portal.
	/// </summary>
	public void SetGoesThroughPortal(bool goesThrough)
	{
		m_goesThroughPortal = goesThrough;
		// Each change of state restarts the delay timer.
		m_goesThroughTimer = 0.0f;
		
	}
	
	/// <summary>
	/// Gets the goes through the portal.
	/// </summary>
	public bool GetGoesThroughPortal()
	{
		// A disabled portal reports itself as busy, so it can never be entered.
		return(m_goesThroughPortal || !m_enable);
	}
	
	/// <summary>
	/// Manages this portal use.
	/// </summary>
	public void ManagePortal()
	{
		// A portal marked for destruction is switched off after one use, while the portals listed
		// in m_activate are switched on.
		if(m_destroy == true)
		{
			m_enable = false;
		}
		for(int i = 0; i < m_activate.Count; i++)
		{
			m_activate[i].m_enable = true;
		}
	}
	
	/// <summary>
	/// UpdateRendering is called once per frame.
	/// </summary>
	public void Update()
	{
		if(m_enable == true)
		{
			renderer.enabled = true;
			
			// delay until next goesthrough
			if(m_goesThroughPortal == true)
			{
				m_goesThroughTimer += Time.deltaTime;
				// After a use the portal stays busy for a quarter second before ManagePortal runs,
				// so one use triggers it only once.
				if(m_goesThroughTimer >= 0.25f)
				{
					SetGoesThroughPortal(false);
					ManagePortal();
				}
			}
			
			// apply animations
			switch(m_type)
			{
			case MB_PortalType.MB_PortalTypeFront:
				
				// animation scale
				m_angle += m_speedScale * Time.deltaTime;
				// The angle is wrapped into [0, 360) so it stays small in either direction of
				// speed.
				if(m_angle < 0.0f)
				{
					m_angle += 360.0f;
				}
				if(m_angle >= 360.0f)
				{
					m_angle -= 360.0f;
				}
				
				// m_delta runs from -1 to 1, so the scale swings between m_normalScale -
				// m_deltaScale and m_normalScale + m_deltaScale.
				m_delta = -Mathf.Sin(Mathf.Deg2Rad * m_angle);
				
				// rotation
				transform.localRotation *= Quaternion.AngleAxis(m_speedRotation * Time.deltaTime, Vector3.forward);
				transform.localScale = m_normalScale + m_deltaScale * m_delta;
				break;
				
			// Side portals are drawn but not animated.
			case MB_PortalType.MB_PortalTypeSide:
				
				break;
			}
		}
		else
		{
			renderer.enabled = false;
		}
	}
}
