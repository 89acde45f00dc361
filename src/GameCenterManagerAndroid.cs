/*
 * Sends scores to an online leaderboard and opens its pages in the browser, through a lazily
 * created singleton that survives scene loads. A score submission first registers a temporary user
 * if the stored REGISTER flag is not "true", saving the returned id and number in PlayerData, then
 * posts the score under that id. Just before each request, CreateSignature writes an Authorization
 * header into a field, built from a timestamp, a fresh nonce and an HMAC-SHA1 signature. A
 * WebException is swallowed and leaves PlayerData unchanged.
 */
using System;
using System.IO;
using System.Collections;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Security.Cryptography;

using UnityEngine;


public class GameCenterManagerAndroid : MonoBehaviour {

	//メンバ
	private static GameCenterManagerAndroid sInstance = null;
	private const string USER_REGISTER_URL = "http://games.example/api/TmpUserRegister/";
	private const string SCORE_REGISTER_URL = "http://games.example/api/ScoreRegister/";
	private const string LEADER_BOARD_URL = "http://games.example/leaderboard/1/";
	/// <summary>
	/// The prefix of every leaderboard id; one of the five difficulty ids is appended to it.
	/// </summary>
	private const string LEADER_BOARD_ID = "GalaxyGladiator-";
	private const string VERY_EASY_ID = "VERYEASY";
	private const string EASY_ID = "EASY";
	private const string NORMAL_ID = "NORMAL";
	private const string HARD_ID = "HARD";
	private const string VERY_HARD_ID = "VERYHARD";
	private const string PRODUCT_KEY = "YOUR_PRODUCT_KEY";
	private const string PRODUCT_SECRET = "YOUR_PRODUCT_SECRET";
	/// <summary>
	/// 認可ヘッダー
	/// </summary>
	private string authorization;
	/// <summary>
	/// 署名
	/// </summary>
	private string signature;
	/// <summary>
	/// 認可ヘッダー
	/// </summary>
	private Hashtable header;
	private int	mScore = 0;
	private int mRank = 0;
	
	public static GameCenterManagerAndroid GetInstance()
	{
		if(sInstance == null)
		{
			// If the prefab lacks this component, GetComponent returns null, sInstance stays null
			// and every call instantiates the prefab again.
			GameObject origin = (GameObject)Instantiate(Resources.Load("Prefab/Other/GameManagerCenterAndroid"));
			UnityEngine.Object.DontDestroyOnLoad(origin);
			
			sInstance = (GameCenterManagerAndroid)origin.GetComponent ("GameCenterManagerAndroid");
		}

		return sInstance;
	}

	/// <summary>
	/// リーダーボード表示
	/// </summary>
	public void ShowLeaderBorad()
	{
		string url = LEADER_BOARD_URL;

		string userId = PlayerData.GetInstance().GetUser( (int)PlayerData.USER_DATA_KEY.USER_NAME );
		// A null or empty name leaves the general board URL as it is; otherwise a name of 42, for
		// example, appends "user42/".
		if( userId != null && userId.Length != 0 ) {
			url = url + "user" + userId + "/";
		}
		
		Application.OpenURL(url);
	}

	/// <summary>
	/// リーダーボード表示
	/// </summary>
	public void ShowLeaderBoard(int rank)
	{
		string url = LEADER_BOARD_URL + LEADER_BOARD_ID;
		string userId = PlayerData.GetInstance().GetUser( (int)PlayerData.USER_DATA_KEY.USER_NAME );

		// Ranks 0 to 4 map to very easy through very hard; any other rank leaves only the prefix,
		// with no trailing slash.
		switch( rank )
		{
		case 0:
			url = url + VERY_EASY_ID + "/";	
			break;
		case 1:
			url = url + EASY_ID + "/";	
			break;
		case 2:
			url = url + NORMAL_ID + "/";	
			break;
		case 3:
			url = url + HARD_ID + "/";	
			break;
		case 4:
			url = url + VERY_HARD_ID + "/";	
			break;
		}

		if( userId != null && userId.Length != 0 ) {
			url = url + "user" + userId + "/";
		}

		Application.OpenURL(url);
	}

	/// <summary>
	/// スコア送信
	/// </summary>
	public void SetScore(int rank, int score)
	{
		// The requests wait for the server, so they run in turn off the game's frame.
		System.Threading.Tasks.Task.Run( () => {
			SetUser();
			// The flag is read again after SetUser, so a failed registration skips the score
			// rather than posting it without a user id.
			if(	string.Compare( PlayerData.GetInstance().GetUser( (int)PlayerData.USER_DATA_KEY.REGISTER ), "true") == 0 ) {
				// The score reaches RegisterScore through these fields, which it copies into
				// locals straight away.
				mRank = rank;
				mScore = score;
				RegisterScore();
			}
		} );
	}

	/// <summary>
	/// ユーザ情報登録
	/// </summary>
	public void SetUser()
	{
		PlayerData player = PlayerData.GetInstance();
		if(	string.Compare( player.GetUser( (int)PlayerData.USER_DATA_KEY.REGISTER ), "true") != 0 ) {
			RegisterUser();
		}
	}

	/// <summary>
	/// ランキング登録
	/// </summary>
	private void RegisterScore()
	{
		int rank = mRank;
		int score = mScore;
		PlayerData player = PlayerData.GetInstance();
		string userId = player.GetUser( (int)PlayerData.USER_DATA_KEY.USER_ID );
		
		// Must run before the header is added below, because it overwrites the authorization
		// field.
		CreateSignature("POST", SCORE_REGISTER_URL);
		
		//Web要求を作成
		HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(SCORE_REGISTER_URL);
		HttpWebResponse response = null;
		try
		{
			request.Proxy = null;
			request.Method = "POST";
			request.Accept = "application/json";
			request.ContentType = "application/json; charset=utf8";
			request.Headers.Add("Authorization", authorization);
			request.Credentials = CredentialCache.DefaultCredentials;
		
			JSONObject obj = new JSONObject(JSONObject.Type.OBJECT);
			
			string leaderboardId = LEADER_BOARD_ID;

			// Uses the same rank mapping as ShowLeaderBoard but without the slash, so rank 3 gives
			// the prefix followed by HARD.
			switch( rank )
			{
			case 0:
				leaderboardId = leaderboardId + VERY_EASY_ID;	
				break;
			case 1:
				leaderboardId = leaderboardId + EASY_ID;	
				break;
			case 2:
				leaderboardId = leaderboardId + NORMAL_ID;	
				break;
			case 3:
				leaderboardId = leaderboardId + HARD_ID;	
				break;
			case 4:
				leaderboardId = leaderboardId + VERY_HARD_ID;	
				break;
			}

			// The body is a JSON object holding leaderboardId, score as a number, and userId.
			obj.AddField( "leaderboardId", leaderboardId);
			obj.AddField( "score", score );
			obj.AddField( "userId", userId );

			StreamWriter writer = new StreamWriter(request.GetRequestStream());
			writer.Write(obj.ToString().Trim());
			writer.Flush();
			writer.Close();
		
			// Webレスポンスを取得
			response = (HttpWebResponse)request.GetResponse();
		}
		catch( WebException ) 
		{
		}
		finally
		{
			// The response body is never read; only the connection is released, whatever the
			// outcome.
			if( response != null )
			{
				response.Close();
			}
		}
	}

	/// <summary>
	/// ユーザ登録
	/// </summary>
	private void RegisterUser()
	{
		CreateSignature("GET", USER_REGISTER_URL);
		
		//Web要求を作成
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(USER_REGISTER_URL);
		HttpWebResponse response = null;
		try
		{
			request.Method = "GET";

			request.Headers.Add("Authorization", authorization);
			request.Credentials = CredentialCache.DefaultCredentials;
		
			// Webレスポンスを取得
			response = (HttpWebResponse)request.GetResponse();

			Encoding encoding = Encoding.GetEncoding("UTF-8");
			Stream st = response.GetResponseStream();

			StreamReader reader = new StreamReader(st, encoding);
			string result = reader.ReadToEnd();

			JSONObject json = new JSONObject(result);
			PlayerData player = PlayerData.GetInstance();

			// ToString yields the JSON text with its quotes, so Substring drops the first and last
			// characters: "ab12" becomes ab12.
			string userId = json.GetField( "tmpUserId" ).ToString();
			userId = userId.Substring( 1, userId.Length - 2 );
			player.SetUser( (int)PlayerData.USER_DATA_KEY.USER_ID, userId );
			// The number is stored without stripping as USER_NAME and is later appended to the
			// leaderboard URLs.
			player.SetUser( (int)PlayerData.USER_DATA_KEY.USER_NAME, json.GetField( "tmpUserNumber" ).ToString() );
			// Set last, so a failure before this point leaves the user unregistered, and SetUser
			// tries again on the next score.
			player.SetUser( (int)PlayerData.USER_DATA_KEY.REGISTER, "true");

			reader.Close();

		}
		catch( WebException ) 
		{
		}
		finally
		{
			if( response != null )
			{
				response.Close();
			}
		}
	}

	private void CreateSignature(string func, string url)
	{
		// シグネチャー作成時に利用するデータ
		string httpMethod = func.Trim();										// HTTPメソッド
		// Whole seconds since the Unix epoch, as a decimal string.
		string timestamp = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString();	// タイムスタンプ
		string productKey = PRODUCT_KEY;										// 作成したSDKのプロダクトキー
		string productSecret = PRODUCT_SECRET;									// 作成したSDKのプロダクトシークレット
		string nonce = Guid.NewGuid().ToString(); 								// リクエスト毎に一意にする値
		string baseUrl = url.Trim();											// URL

		// The parameters are listed in alphabetical order of their names, with each name and value
		// percent-encoded.
		string requestStr = Uri.EscapeDataString("nonce") + "=" + Uri.EscapeDataString(nonce) + "&" + Uri.EscapeDataString("product_key") + "=" + Uri.EscapeDataString(productKey) + "&" + Uri.EscapeDataString("timestamp") + "=" + Uri.EscapeDataString(timestamp);
		
		// BASE文字列の作成
		var baseString = Uri.EscapeDataString(httpMethod) + "&" + Uri.EscapeDataString(baseUrl) + "&" +  Uri.EscapeDataString(requestStr);
		
		// 暗号化
		byte[] baseBuffer = System.Text.Encoding.UTF8.GetBytes(baseString);
		byte[] secretBuffer = System.Text.Encoding.UTF8.GetBytes(productSecret);
		HMACSHA1 hmac = new HMACSHA1(secretBuffer); 
		hmac.Initialize();

		// HMAC-SHA1, keyed with the product secret, over the method, URL and parameter string,
		// each percent-encoded and joined with &.
		byte[] bufHash = hmac.ComputeHash(baseBuffer);
		StringBuilder builder = new StringBuilder ();

		foreach (byte b in bufHash) { 
			// Each byte becomes two lowercase hex digits, with single digits padded, so 0x0A gives
			// "0a" and the 20-byte digest yields 40 characters.
			string hex = Convert.ToString(0xFF & b, 16);
			if (hex.Length == 1) {
				builder.Append("0");
			}
			builder.Append(hex);
		}

		signature = builder.ToString();
		// The signature is the Base64 of that hex text, not of the raw digest, so 40 characters
		// become 56.
		signature = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(signature));

		// 認可ヘッダーの作成
		authorization = Uri.EscapeDataString("timestamp") + "=\"" + Uri.EscapeDataString(timestamp) + "\"," + Uri.EscapeDataString("product_key") + "=\"" + Uri.EscapeDataString(productKey) + "\"," + Uri.EscapeDataString("nonce") + "=\"" + Uri.EscapeDataString(nonce) + "\"," + Uri.EscapeDataString("signature") + "=\"" + Uri.EscapeDataString(signature) + "\"";
	}


}
