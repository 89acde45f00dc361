/*
 * Builds and reads the JSON carried in the data field of Facebook app requests. The two encoders
 * build a small object holding a kind, a sender id and an item id by string concatenation. They
 * pass it through EncodeJson, which strips whitespace and URL-escapes it. DecodeJson parses a
 * received request list, URL-unescapes each entry's data field and fills one FacebookRequestData
 * per entry. An entry whose data is missing or unreadable still comes back with only its request
 * id and sender id set.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using LitJson;
using System.Linq;

public class FacebookJsonCodec
{
	/* Data Parameter */
	public enum eDataKind
	{
		NONE,
		GET_ITEM,
		POST_ITEM,
		MAX,
	}
	public const string	DATA_KIND		 = "data_kind";
	public const string	ITEM_ID			 = "item_id";
	public const string FROM_USER_ID	 = "from_user_id";

	/* 送信するDataパラメータ */
	public static string EncodeGetItem( string from_user_id, int item_id )
	{
		// The newlines and spaces are only layout. EncodeJson removes all of them, including any
		// spaces inside from_user_id, so the sent text has no whitespace at all.
		string json =
						   "{"+
						   "\n \"data_kind\":" + (int)eDataKind.GET_ITEM + ","+
						   "\n \"from_user_id\":\""+ from_user_id + "\"," +
						   "\n \"item_id\":" + item_id +
						   "\n}";
		return EncodeJson( json );
	}
	/* 送信するDataパラメータ */
	public static string EncodePostItem( string from_user_id, int item_id )
	{
		string json =
						   "{"+
						   "\n \"data_kind\":" + (int)eDataKind.POST_ITEM + ","+
						   "\n \"from_user_id\":\""+ from_user_id + "\"," +
						   "\n \"item_id\":" + item_id +
						   "\n}";
		return EncodeJson( json );
	}	
	
	/// <summary>
	/// recvのJsonをデコード
	/// </summary>
    public static FacebookRequestData[] DecodeJson(string json)
    {
		List<FacebookRequestData>	list = new List<FacebookRequestData>();
		
		try
		{
			JsonData jdata = JsonMapper.ToObject( json );
			Debug.Log("jdata: " + jdata.ToJson());
			// A missing "data" array throws here, and the outer catch then turns the whole result
			// into an empty array.
			int 	 count = jdata["data"].Count;	
			for ( int i = 0; i < count; i ++ )
			{
				FacebookRequestData		 request = new FacebookRequestData();
				request.RequestId 	  		= (string)jdata["data"][i]["id"];
				request.FromFBId 	  		= (string)jdata["data"][i]["from"]["id"];
				try 
				{
					/* Dataデータ有りならデコード */
					if( jdata["data"][i].ToJson().Contains( "data" ) )
					{
						Debug.Log( "data: " + jdata["data"][i]["data"] );
						string	 data		= (string)jdata["data"][i]["data"];
						
						string encodeUrl	= WWW.UnEscapeURL(data);	//デコード 	
						JsonData child_data		= JsonMapper.ToObject( encodeUrl );
						int		kind		= (int)child_data[ DATA_KIND ];
						// Kinds other than GET_ITEM and POST_ITEM leave DataKind at 0 (NONE), and
						// FacebookSaveData.SetRequestData skips those entries.
						switch( (eDataKind)kind )
						{
						case eDataKind.GET_ITEM:
						case eDataKind.POST_ITEM:
							request.DataKind 	  		= kind;
							request.FromUserId 	  		= (string)child_data[ FROM_USER_ID ];
							request.ItemId 	  			= (int)child_data[ ITEM_ID ];
							break;
						}
					}
				}
				catch( Exception ) 
				{
					Debug.Log( "facebookJsonCodec:DecodeJsonError" );
				}
			
				list.Add( request );
			}
		}
		catch( Exception ) 
		{
			Debug.Log( "DecodeJsonError" );
			// The partial list is discarded, so one malformed entry outside the inner try loses
			// every entry and the caller gets an empty array.
			list.Clear();
			list = null;
		}
		if ( list == null ) {
			return new FacebookRequestData[0];
		}
		return list.ToArray();
    }
	
	/// <summary>
	/// sendのJsonをエンコード
	/// </summary>
    public static string EncodeJson(string json)
    {
		if ( json != null ) {
			// Every space is removed before escaping, including spaces inside the concatenated
			// values.
			json = json.Replace(" ", string.Empty);
			json = json.Replace("\r\n", string.Empty);
			json = json.Replace("\n", string.Empty);
			json = json.Replace("\t", string.Empty);
		}
		json = Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(json));
		json = WWW.EscapeURL(json);
		
        return json;
    }
}
