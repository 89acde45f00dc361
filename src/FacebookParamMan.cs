/*
 * Assembles the key/value parameter sets for Facebook app requests: asking friends for energy,
 * sending energy, and inviting. Each builder picks a Japanese or English message and title from
 * the device's system language. It also joins the recipient ids with commas for "to". The item
 * requests also put the URL-escaped JSON from FacebookJsonCodec under "data", which DecodeJson
 * reads back on the receiving side.
 */
using System;
using System.Collections.Generic;

public class FacebookParamMan
{
	/* APIパラメータ */
	public enum eParam
	{
		GET_ITEM,
		SEND_ITEM,
		MAX,
	}
	/* GetItem用のFacebook APIパラメータ */
	public static Dictionary<string, string> GetGetItemParam( string user_id, string[] to_user_ids, int item_id )
	{
		string json  				= FacebookJsonCodec.EncodeGetItem( user_id, item_id );
		string send_user_id 		= CombineUserId( to_user_ids );
		
		// Any system language other than Japanese gets the English texts.
		if( UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Japanese )
		{
			return new Dictionary<string, string>
				{
					{"message", "エナジーをください!"},
					{"title", "エナジー"},
					{ "to", send_user_id },
					{ "data", json },
				};
		}
		else
		{
			return new Dictionary<string, string>
				{
					{"message", "Take Energy"},
					{"title", "Take Energy"},
					{ "to", send_user_id },
					{ "data", json },
				};
		}
	}
	/* PostItem用のFacebook APIパラメータ */
	public static Dictionary<string, string> GetPostItemParam( string user_id, string[] to_user_ids, int item_id )
	{
		string json  				= FacebookJsonCodec.EncodePostItem( user_id, item_id );
		string send_user_id 		= CombineUserId( to_user_ids );

		if( UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Japanese )
		{
			return new Dictionary<string, string>
				{
					{"message", "エナジーを送ります"},
					{"title", "エナジー"},
					{ "to", send_user_id },
					{ "data", json },
				};
		}
		else
		{
			return new Dictionary<string, string>
				{
					{"message", "Receive Energy"},
					{"title", "Receive Energy"},
					{ "to", send_user_id },
					{ "data", json },
				};
		}
	}
	
	/* 友達招待用のFacebook APIパラメータ */
	public static Dictionary<string, string> GetInviteParam( string[] to_user_ids )
	{
		// Invites carry no "data" entry, so no item JSON is encoded here.
		string send_user_id 		= CombineUserId( to_user_ids );
		if( UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Japanese )
		{
			return new Dictionary<string, string>
				{
					{"message", "一緒にプレイしよう！"},
					{"title", "招待"},
					{ "to", send_user_id },
				};
		}
		else
		{
			return new Dictionary<string, string>
				{
					{"message", "Let's Play together!"},
					{"title", "Invite"},
					{ "to", send_user_id },
				};
		}
	}
	
	/* user_idを結合 */
	public static string CombineUserId( string[] to_user_ids )
	{
		// Example: {"a","b"} becomes "a,b," and is trimmed to "a,b"; an empty array gives an empty
		// string. TrimEnd removes all trailing commas, so empty ids at the end vanish too.
		string send_user_id 		= string.Empty;
		// to_user_ids must not be null, since its Length is read directly.
		for( int i = 0; i < to_user_ids.Length; i++ )
		{
			send_user_id += to_user_ids[i] + ",";
		}
		send_user_id = send_user_id.TrimEnd(',');
		return send_user_id;
	}
}
