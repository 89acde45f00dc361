/*
 * Keeps Facebook lists in one lazily loaded body that is stored as JSON through PlayerData:
 * received item requests, pleaded ids, and invited friends with their names and image urls. The
 * first access to Body loads it and fills any missing lists with empty ones, so the accessors
 * never see a null list. Changes stay in memory until SetSaveData writes them. The three invite
 * lists are parallel: index i of each list describes the same friend, and every add, delete and
 * clear touches all three.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookSaveData
{
	private static SaveBody 	m_Body;
	private static SaveBody		Body
	{
		get
		{
			// Load always leaves m_Body non-null through FillEmpty, so later accesses skip this
			// call.
			if ( m_Body == null )
			{
				Load();
			}
			return m_Body;
		}
	}
	private class SaveBody
	{
		public List<FacebookRequestData>	RequestData
		{
			get;set;
		}
		public List<string>					PleadIds
		{
			get;set;
		}
		public List<string>					InviteIds
		{
			get;set;
		}
		public List<string>					InviteName
		{
			get;set;
		}
		public List<string>					InviteUrl
		{
			get;set;
		}
	}
	static void Load()
	{
		try
		{
			/* ロード */
			string json = PlayerData.GetInstance().GetUser( (int)PlayerData.USER_DATA_KEY.FB_DATA );
			if ( ( json != null )
				&&
				( json != string.Empty ) )
			{
				// A stored body that lacks a list deserializes with that list null; FillEmpty
				// below supplies an empty list in its place.
				m_Body = LitJson.JsonMapper.ToObject<SaveBody>( json );
			}
		
			FillEmpty();
		
			/* 招待者データをセットする */
			for ( int i = 0; i < m_Body.InviteIds.Count; i ++ ) {
				FacebookDataMan.InviteData.SetUserData( m_Body.InviteIds[i], m_Body.InviteName[i], m_Body.InviteUrl[i] );
			}
		}
		catch( Exception )
		{
			Debug.Log( "FacebookSaveData: LoadError" );
			// m_Body may already hold partly loaded data here. FillEmpty only adds the missing
			// lists and keeps what was read.
			FillEmpty();
		}
	}
	static void FillEmpty()
	{
		/* 空ならインスタンス作る */
		if ( CheckNull( m_Body ) )
		{
			m_Body = new SaveBody();
		}	
		
		/* 空ならインスタンス作る */
		if ( CheckNull( m_Body.RequestData ) )	m_Body.RequestData = new List<FacebookRequestData>();
		if ( CheckNull( m_Body.PleadIds ) )		m_Body.PleadIds    = new List<string>();
		if ( CheckNull( m_Body.InviteIds ) )	m_Body.InviteIds   = new List<string>();
		if ( CheckNull( m_Body.InviteUrl ) )	m_Body.InviteUrl   = new List<string>();
		if ( CheckNull( m_Body.InviteName ) )	m_Body.InviteName  = new List<string>();
	}
	static bool CheckNull( object obj )
	{
		return ( obj == null ) ? true : false;
	}
	public static void SetSaveData()
	{
		// Nothing is written if Body was never accessed, because m_Body is then still null.
		if ( m_Body != null )
		{
			PlayerData.GetInstance().SetUser( (int)PlayerData.USER_DATA_KEY.FB_DATA, LitJson.JsonMapper.ToJson( m_Body ) );
		}
	}
	
	/* R */
	public static void SetRequestData( FacebookRequestData[] request_data )
	{
		List<FacebookRequestData>	list = Body.RequestData;
		for ( int i = 0, max = request_data.Length; i < max; i ++ )
		{
			// Requests of kind NONE are dropped. Duplicates are not checked, so storing the same
			// decoded request twice keeps two copies.
			if ( request_data[i].DataKind != (int)FacebookJsonCodec.eDataKind.NONE )
				list.Add( request_data[i] );
		}
	}
	
	public static int GetRequestDataCount()
	{
		return Body.RequestData.Count;
	}
	public static FacebookRequestData GetRequestData( int id )
	{
		return Body.RequestData[ id ];
	}
	
	/// <summary>
	/// id is a list index, not a RequestId; removing an entry shifts every later index down by one.
	/// </summary>
	public static void DeleteRequestData( int id )
	{
		Body.RequestData.RemoveAt( id );
	}
	
	
	/* P */
	public static string[]	GetPleadIds()
	{
		return Body.PleadIds.ToArray();
	}
	
	public static void AddPleadId( string id )
	{
		Body.PleadIds.Add( id );
	}
	
	public static void ClearPleadIds()
	{
		Body.PleadIds.Clear();
	}
	
	public static void DeletePleadIds( string id )
	{
		Debug.Log( "=000= REMOVE DATA CHECK_ID " + id + " ::: COUNT " + Body.PleadIds.Count );
		for ( int i = 0; i < Body.PleadIds.Count; i ++ )
		{
			Debug.Log( "= CHECK = " + id + " ::: " + Body.PleadIds[i] );
			if ( Body.PleadIds[i] == id )
			{
				// The i-- re-checks the slot that the next element shifts into, so consecutive
				// duplicates are all removed. Example: ["x","x","y"] with id "x" ends as ["y"].
				Body.PleadIds.RemoveAt( i );
				i --;
				Debug.Log( "=1= REMOVE DATA " + id );
			}
		}
	}
	
	
	/* I */
	public static void AddInviteId( string id, string name, string image_url )
	{
		Body.InviteIds.Add( id );
		Body.InviteName.Add( name );
		Body.InviteUrl.Add( image_url );
	}
	
	public static string[]	GetInviteIds()
	{
		return Body.InviteIds.ToArray();
	}
	
	public static string[]	GetInviteUrl()
	{
		return Body.InviteUrl.ToArray();
	}
	
	public static string[]	GetInviteName()
	{
		return Body.InviteName.ToArray();
	}
	
	/// <summary>
	/// id is an index into all three parallel invite lists.
	/// </summary>
	public static void DeleteInviteId( int id )
	{
		Body.InviteIds.RemoveAt( id );
		Body.InviteUrl.RemoveAt( id );
		Body.InviteName.RemoveAt( id );
	}
	
	public static void ClearInviteIds()
	{
		Body.InviteIds.Clear();
		Body.InviteUrl.Clear();
		Body.InviteName.Clear();
	}
}
