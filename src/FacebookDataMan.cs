/*
 * Keeps Facebook user records (id, name, profile image URL, texture) keyed by user id, and offers
 * three separate stores through lazily created statics. SetUserData creates a record the first
 * time an id appears. Later calls for that id only fill in the fields that arrive non-null, so
 * name and image delivered by separate callbacks merge into one record. Per-id getters index the
 * dictionary directly, so callers check IsExist first.
 */
using UnityEngine;
using System.Collections.Generic;


public class FacebookUserData
{
	public class FacebookUser
	{
		public string UserId { get; set; }
		public string UserName { get; set; }
		public string ProfileImageUrl { get; set; }
		public Texture ProfileImage { get; set; }
	}
	/// <summary>
	/// Keyed by user id; each value also carries the id in UserId, which GetUserIds reads back.
	/// </summary>
	private Dictionary< string, FacebookUser > m_FBData = null;

	public FacebookUserData() {
		m_FBData = new Dictionary< string, FacebookUser >();
	}

	/// <summary>
	/// The first call for an id adds an entry even if name and image are both null. `if ( fb_image
	/// )` uses Unity's implicit object-to-bool test, so a destroyed texture is treated like null
	/// and is not stored.
	/// </summary>
	public void SetUserData( string fb_id ,string fb_name = null, Texture fb_image = null )
	{
		if ( m_FBData.ContainsKey( fb_id ) == false )
		{
			FacebookUser fb = new FacebookUser();
			fb.UserName = fb_name;
			fb.UserId = fb_id;
			fb.ProfileImage = fb_image;
			m_FBData.Add( fb_id, fb );
		}
		else
		{
			// 名前が取れてきたケース
			if ( fb_name != null )
			{
				m_FBData[ fb_id ].UserName = fb_name;
			}
			
			// イメージがとれたケース
			if ( fb_image )
			{
				m_FBData[ fb_id ].ProfileImage = fb_image;
			}
		}
	}

	/// <summary>
	/// Calls the other overload first so the entry exists before it is indexed below. The URL is
	/// always overwritten, even with null.
	/// </summary>
	public void SetUserData( string fb_id, string fb_name, string fb_image_url )
	{
		// CallBack対策で1.inviteのusernameのみはいいので呼ぶ
		SetUserData( fb_id, fb_name, fb_image: null );
		m_FBData[ fb_id ].ProfileImageUrl = fb_image_url;
	}

	public string[] GetUserIds()
	{
		// Returns null rather than an empty array when the store is empty; otherwise the order
		// follows dictionary enumeration.
		if ( m_FBData.Count == 0 )
		{
			return null;
		}

		int num = 0;
		string[] ids = new string[ m_FBData.Count ];

		foreach( FacebookUser user in m_FBData.Values )
		{
			ids[ num++ ] = user.UserId;
		}
		
		return ids;
	}

	/// <summary>
	/// Throws KeyNotFoundException for an id that was never set.
	/// </summary>
	public string GetUserName( string fb_id )
	{
		return m_FBData[ fb_id ].UserName;
	}

	public Texture GetUserProfileImage( string fb_id )
	{
		return m_FBData[ fb_id ].ProfileImage;
	}

	public string GetUserProfileImageUrl( string fb_id )
	{
		return m_FBData[ fb_id ].ProfileImageUrl;
	}

	public bool IsExist( string fb_id )
	{
		return m_FBData.ContainsKey( fb_id );
	}

	public int GetUserNum()
	{
		return m_FBData.Count;
	}

	/// <summary>
	/// Empties the records but keeps the same store instance, so references held elsewhere stay
	/// valid.
	/// </summary>
	public void Clear()
	{
		if ( m_FBData != null )
		{
			m_FBData.Clear();
		}
	}
}

public class FacebookDataMan
{
	private static FacebookUserData _MyData     = null;
	private static FacebookUserData _FriendData = null;
	private static FacebookUserData _InviteData = null;

	/// <summary>
	/// Each getter creates its store on first read, so callers never receive null.
	/// </summary>
	public static FacebookUserData MyData
	{
		get
		{
			if ( _MyData == null )
			{
				_MyData     = new FacebookUserData();
			}
			return FacebookDataMan._MyData;
		}
		private set
		{
			_MyData = value;
		}
	}

	public static FacebookUserData FriendData
	{
		get
		{
			if ( _FriendData == null )
			{
				_FriendData = new FacebookUserData();
			}
				return FacebookDataMan._FriendData;
		}
		private set
		{
			_FriendData = value;
		}
	}

	public static FacebookUserData InviteData
	{
		get
		{
			if ( _InviteData == null )
			{
				_InviteData = new FacebookUserData();
			}
				return FacebookDataMan._InviteData;
		}
		private set
		{
			_InviteData = value;
		}
	}


}
