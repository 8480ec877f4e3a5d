using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// DateTime manager is supposed to hit google servers and grab the html header DATE. This theoretically
/// will grab a non device controlled DATE that we can use to keep track on what day the player is actually
/// in game, preventing reset abuse.
/// 
/// This class is a Singleton
/// </summary>
public class DateTimeManager
{
	// privates
	private WWW m_dateRequest;
	private DateTime m_date;
	private bool m_bLocalDate;
	
	private float m_fCheckDateTimeOut = 3.0f; // three seconds

	// Singleton code
	private static DateTimeManager	sInstance = null;
	public static DateTimeManager	Instance
	{
		get
		{
			if( sInstance == null )
			{
				// Created on first access; every later call returns this same instance.
				sInstance = new DateTimeManager();
			}

			return sInstance;
		}
	}

	// accessors
	public DateTime CurrentDate
	{
		get { 
			Debug.LogWarning("Getting date:"+m_date.ToString());
			return m_date; }
	}

	public bool IsLocalDate
	{
		get { return m_bLocalDate; }
	}

	public float CheckDateTimeOut
	{
		get { return m_fCheckDateTimeOut; }
	}
	/// <summary>
	/// For preventing redundancy. This coroutine will get a date from a trusted source. At the moment its just pulling
	/// a date from the google html header.
	/// </summary>
	public IEnumerator InitializeRequestForDateTime()
	{
		// we will use this data anyways in case for something goes wrong with pulling external headers.
		m_date = DateTime.Now;
		// Until the request finishes, callers see the device date with IsLocalDate true.
		m_bLocalDate = true;

		// hit google this is a reliable source...probably?
		m_dateRequest = new WWW( "http://www.google.com" );
		yield return m_dateRequest;
		
		string date;
		// A missing header leaves date null, which TryParse rejects, so execution falls back to
		// the device date.
		m_dateRequest.responseHeaders.TryGetValue( "DATE", out date );
	
		// On failure TryParse overwrites m_date with DateTime.MinValue, so the else branch must
		// set the device date again.
		if( DateTime.TryParse( date, out m_date ) )
		{
			m_bLocalDate = false;
			Debug.Log (m_date);
		}
        else
        {
            // If the determined m_date isn't parsable as a date, we'll assume user's time is correct
            m_bLocalDate = true;
            m_date = DateTime.Now;
            Debug.Log("InitializeRequestForDateTime - Try Parse fail! string is:" + date + " - m_date is" + m_date);
        }
	}
}
