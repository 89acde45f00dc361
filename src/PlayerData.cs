/*
 * Player data singleton. Integers keyed by DATA_KEY and strings keyed by USER_DATA_KEY live in two
 * arrays, which Load fills from a binary file on first use. Get, Set, GetUser and SetUser each
 * allocate the arrays and call Load when they are missing, so callers need no setup. Save() writes
 * both arrays to the file in enum order, while Save(int[]) writes to PlayerPrefs under the enum
 * member names. Init builds default data only when no save file exists.
 */
using UnityEngine;
using System.IO;

public class PlayerData
{

	/// <summary>
	/// Member order is both the array index and the file layout, so inserting a member shifts every
	/// later value in existing saves; MAX is the array length.
	/// </summary>
	public enum DATA_KEY
	{
		FIRST_FLAG,             //初回起動か(0)
		RANK,                   //階級
		HI_SCORE,               //ハイスコア
		EXP,                    //経験値
		TOTAL_EXP,              //トータル経験値
		STATUS_0_HISCORE,       //難易度のハイスコア
		STATUS_1_HISCORE,
		STATUS_2_HISCORE,
		STATUS_3_HISCORE,
		STATUS_4_HISCORE,
		STATUS_0_HOURS,         //プレイ時間
		STATUS_1_HOURS,
		STATUS_2_HOURS,
		STATUS_3_HOURS,
		STATUS_4_HOURS,
		STATUS_0_TIMES,         //プレイ回数
		STATUS_1_TIMES,
		STATUS_2_TIMES,
		STATUS_3_TIMES,
		STATUS_4_TIMES,
		STATUS_0_ENEMIES,       //倒した敵数
		STATUS_1_ENEMIES,
		STATUS_2_ENEMIES,
		STATUS_3_ENEMIES,
		STATUS_4_ENEMIES,
		STATUS_0_EVENT,         //目標達成数
		STATUS_1_EVENT,
		STATUS_2_EVENT,
		STATUS_3_EVENT,
		STATUS_4_EVENT,
		STATUS_0_LOOP,          //ループ回数
		STATUS_1_LOOP,
		STATUS_2_LOOP,
		STATUS_3_LOOP,
		STATUS_4_LOOP,
		STATUS_0_STAGE,         //プレイステージ
		STATUS_1_STAGE,
		STATUS_2_STAGE,
		STATUS_3_STAGE,
		STATUS_4_STAGE,
		EVENT_0,                //Event Status
		EVENT_1,
		EVENT_2,
		EVENT_3,
		EVENT_4,
		EVENT_5,
		EVENT_6,
		EVENT_7,
		EVENT_8,
		EVENT_9,
		SUB_LEVEL_0,			//サブ武器レベル
		SUB_LEVEL_1,
		SUB_LEVEL_2,
		SUB_LEVEL_3,
		SUB_LEVEL_4,
		SUB_LEVEL_5,
		SUB_LEVEL_6,
		SUB_LEVEL_7,
		SUB_LEVEL_8,
		CONFIG_PARAM,			//コンフィグパラメータ
		CONFIG_LEVEL,			//難易度 (コンフィグで選んだレベル)
		OPEN_EVENT_DATA,		//データが開放中か
		OPEN_EVENT_DATA_FINISHED,//2周目以降は常時開かれている状態にする
		OPEN_WEAPON_KIND,		//開いている武器数(+1)
		EVENT_02_FLAG,
		EVENT_08_FLAG,
		CONFIG_HARD,			//HARDの開放
		CONFIG_VERY_HARD,		//VERY HARDの開放
		WEAPON_GET,				//リザルトで知らせた武器
		MAX,
	};
	
	/// <summary>
	/// These strings are written after all the DATA_KEY integers; MAX is their count.
	/// </summary>
	public enum USER_DATA_KEY
	{
		REGISTER = 0,	//データ登録状態
		USER_ID,		//ユーザID
		USER_NAME,		//ユーザ名
		FB_DATA,		//フェイスブックのデータ
		TIME_DATA,		//クラウドのデータと紐つけしたときの時間
		MAX,
	}

	#region [CONFIG_SOUND_LEVEL]
	public static int CONFIG_SOUND_LEVEL    = 15;	//サウンドレベル値
	#endregion
	
	#region [CONFIG_VIRTUAL_PAD]
	public static int CONFIG_VIRTUAL_PAD    = 5;	//仮想パッドの基底値
	public static int CONFIG_BUTTON_DISP    = 6;	//ボタン見え方の基底値
	public static int CONFIG_PAD_POSITION   = 7;	//参照位置基底値
	
	/// <summary>
	/// The shifts give 32, 64 and 128, which are bits 5, 6 and 7 of the CONFIG_PARAM value.
	/// </summary>
	public static int CONFIG_VIRTUAL_PAD_MASK   = 1 << CONFIG_VIRTUAL_PAD;	//仮想パッドのマスク値
	public static int CONFIG_BUTTON_DISP_MASK   = 1 << CONFIG_BUTTON_DISP;	//ボタン見え方のマスク値
	public static int CONFIG_PAD_POSITION_MASK  = 1 << CONFIG_PAD_POSITION;	//参照位置マスク値
	
	/// <summary>
	/// 64 | 5 = 69, which is the button display bit plus bits 0 and 2.
	/// </summary>
	public static int CONFIG_DEFAULT_PARAM  = CONFIG_BUTTON_DISP_MASK | 5;	//データ初期値	//仮想パッド・ボタン見え方(左と丸)
	#endregion
	
	#region [WEAPON_PARAM]
	/// <summary>
	/// Each WEAPON_n equals 1024 &lt;&lt; n, so WEAPON_0 is bit 10 and WEAPON_9 is bit 19.
	/// </summary>
	public static int WEAPON_0      = 1024;	//スプレッドショット
	public static int WEAPON_1      = 2048;	//レーザーブラスター
	public static int WEAPON_2      = 4096;	//リングレーザー
	public static int WEAPON_3      = 8192;	//ブーメラン
	public static int WEAPON_4      = 16384;	//ウェーブレーザー
	public static int WEAPON_5      = 32768;	//サンダーレーザー
	public static int WEAPON_6      = 65536;	//ビーム機雷
	public static int WEAPON_7      = 131072;	//スタンショット
	public static int WEAPON_8      = 262144;	//サブバルカン
	public static int WEAPON_9	    = 524288;
	
	/// <summary>
	/// Each OPEN_WEAPON_n equals 1 &lt;&lt; (n - 1), covering bits 0 to 8.
	/// </summary>
	public static int OPEN_WEAPON_1 = 1;	//レーザーブラスター
	public static int OPEN_WEAPON_2 = 2;	//リングレーザー
	public static int OPEN_WEAPON_3 = 4;	//ブーメラン
	public static int OPEN_WEAPON_4 = 8;	//ウェーブレーザー
	public static int OPEN_WEAPON_5 = 16;	//サンダーレーザー
	public static int OPEN_WEAPON_6 = 32;	//ビーム機雷
	public static int OPEN_WEAPON_7 = 64;	//スタンショット
	public static int OPEN_WEAPON_8 = 128;	//サブバルカン
	public static int OPEN_WEAPON_9	= 256;
	#endregion	
	
	/// <summary>
	/// These are bits 9, 10 and 11; OPEN_STAGE_1 and OPEN_STAGE_2 have the same values as WEAPON_0
	/// and WEAPON_1.
	/// </summary>
	public static int OPEN_STAGE_0  = 512;	//ステージの開放　試用版
	public static int OPEN_STAGE_1  = 1024;	//星の真実
	public static int OPEN_STAGE_2  = 2048;	//悪夢
	
	/// <summary>
	/// These are bits 12 to 19, the same values as WEAPON_2 to WEAPON_9.
	/// </summary>
	public static int OPEN_EVENT_2  = 4096;		//イベント2
	public static int OPEN_EVENT_3  = 8192;		//イベント3
	public static int OPEN_EVENT_4  = 16384;	//イベント4
	public static int OPEN_EVENT_5  = 32768;	//イベント5
	public static int OPEN_EVENT_6  = 65536;	//イベント6
	public static int OPEN_EVENT_7  = 131072;	//イベント7
	public static int OPEN_EVENT_8  = 262144;	//イベント8
	public static int OPEN_EVENT_9  = 524288;	//イベント9
	
	private static PlayerData sInstance;
	
	/// <summary>
	/// Creates the single instance and loads the file on the first call; later calls return the
	/// same instance.
	/// </summary>
	public static PlayerData GetInstance()
	{
		if( sInstance == null )
		{
			sInstance = new PlayerData();
			sInstance.Load();
		}
		return sInstance;
	}
	
	private PlayerData()
	{
	}
	
	private int[] playerData;
	private string[] playerUserData;

	/// <summary>
	/// Only playerData is checked here. key must be in 0 to DATA_KEY.MAX - 1, or the array index
	/// throws.
	/// </summary>
	public void Set( int key, int num )
	{
		if( playerData == null )
		{
			playerData = new int[ (int)DATA_KEY.MAX ];
			playerUserData = new string[ (int)USER_DATA_KEY.MAX ];
			Load();
		}
		
		playerData[ key ] = num;
	}
	
	public int Get( int key )
	{
		if( playerData == null || playerUserData == null )
		{
			playerUserData = new string[ (int)USER_DATA_KEY.MAX ];
			playerData = new int[ (int)DATA_KEY.MAX ];
			Load();
		}
		
		return (int)playerData[ key ];
	}
	
	/// <summary>
	/// Writes to PlayerPrefs, not to the save file. data needs at least DATA_KEY.MAX entries.
	/// Values from HI_SCORE to STATUS_4_ENEMIES above MAX_VALUE are also clamped inside the
	/// caller's array, so 12345678 becomes 9999999. The strings come from playerUserData, not from
	/// data.
	/// </summary>
	public void Save( int[] data )
	{
		int num = (int)DATA_KEY.MAX;
		
		//整数の保存
		for( int i = 0; i < num; i++ )
		{	
			//スコアと統計値は上限で丸める
			if( i >= (int)DATA_KEY.HI_SCORE && i <= (int)DATA_KEY.STATUS_4_ENEMIES )
			{
				if( data[i] > MAX_VALUE )
				{
					data[i] = MAX_VALUE;
				}
			}
			
			// Keys are the enum member names, so index 1 is stored under "RANK".
			PlayerPrefs.SetInt( ((DATA_KEY)i).ToString(), data[i] );
		}
		
		int num2 = (int)USER_DATA_KEY.MAX;
		
		for( int i = 0 ; i < num2; i++ )
		{
			PlayerPrefs.SetString( ((USER_DATA_KEY)i).ToString(), playerUserData[i] );
		}
		
		PlayerPrefs.Save();
	}
	
	public void SetUser( int key, string data )
	{
		if( playerData == null || playerUserData == null )
		{
			playerUserData = new string[ (int)USER_DATA_KEY.MAX ];
			playerData = new int[ (int)DATA_KEY.MAX ];
			Load();
		}
		
		// string.Copy throws on a null data.
		playerUserData[ key ] 	= 	string.Copy( data );
	}
	
	/// <summary>
	/// ORs param into the OPEN_EVENT_DATA bits and writes everything to the file. Existing bits are
	/// never cleared, so passing 4096 and then 8192 leaves 12288.
	/// </summary>
	public static void set_title_message( int param ) {
		PlayerData instance	 = GetInstance();
		
		int data 		= instance.Get((int) PlayerData.DATA_KEY.OPEN_EVENT_DATA );
		data			= data | param;
		instance.Set((int) PlayerData.DATA_KEY.OPEN_EVENT_DATA, data );
		
		instance.Save();
	}
	
	//データをファイルに保存
	public void Save()
	{
		// Writes all integers and then all strings to a .tmp file, closes it, copies it over the
		// real file and deletes the temporary copy. A failure while writing therefore leaves the
		// previous save in place; errors are only logged.
		FileStream stream 	= null;
		BinaryWriter writer	= null;
		
		try
		{
			string path	=	GetPath() + SAVE_FILE_NAME;
			//セーブファイルを作成
			stream 	=	new FileStream( path + ".tmp", FileMode.Create, FileAccess.Write );
			writer	=	new BinaryWriter( stream );
			
			int num	=	(int)DATA_KEY.MAX;
			
			//データ数分保存
			for( int i = 0; i < num; ++i )
			{
				writer.Write( playerData[i] );
			}
			
			num		= (int)USER_DATA_KEY.MAX;
			
			for( int i = 0; i < num; ++i )
			{
				// BinaryWriter throws on a null string, so null entries are stored as the text
				// "null", and GetUser turns that text back into null.
				if( playerUserData[ i ] == null ) {
					writer.Write( "null" );
				}
				else {
					writer.Write( playerUserData[i] );
				}
			}
			
			writer.Flush();
			// The stream is closed and both locals are nulled before File.Copy, so the .tmp file
			// is no longer open and finally does not close it again.
			stream.Close();
			stream	=	null;
			writer	=	null;
			File.Copy( path + ".tmp", path, true );
			File.Delete( path + ".tmp" );
		}
		catch( System.Exception e )
		{
			Debug.Log( "save_error: " + e.Message );
		}
		finally
		{
			if( stream != null )
			{
				stream.Close();
			}
			
			if( writer != null )
			{
				writer.Close();
			}
		}
	}
	
	//ファイルからデータを取り出す
	public void Load()
	{
		// Arrays are allocated only when missing; otherwise the values read overwrite the current
		// ones.
		if( playerData == null )
		{
			playerData = new int[ (int)DATA_KEY.MAX ];
			playerUserData = new string[ (int)USER_DATA_KEY.MAX ];
		}
		
		FileStream stream	=	null;
		BinaryReader reader	=	null;
		
		try
		{
			//セーブファイルがない場合は何もしない
			if( File.Exists( GetPath() + SAVE_FILE_NAME ) == false )
			{
				// With no file, the arrays keep their current contents, which are zeros and nulls
				// on first use.
				return;
			}
			
			stream 	=	new FileStream( GetPath() + SAVE_FILE_NAME, FileMode.Open, FileAccess.Read );
			reader	=	new BinaryReader( stream );
			
			int num	=	(int)DATA_KEY.MAX;
			
			//データ数分取り出し
			for( int i = 0; i < num; ++i )
			{
				// Reading must follow Save's order. A shorter file throws EndOfStreamException,
				// which is logged, and entries read before that point keep their new values.
				playerData[i]	=	reader.ReadInt32();
			}
			
			num		= (int)USER_DATA_KEY.MAX;
			
			for( int i = 0; i < num; ++i ) {
				playerUserData[i]	= reader.ReadString();
			}
		}
		catch( System.Exception e )
		{
			Debug.Log( "load_error: " + e.Message );
		}
		finally
		{
			if( stream != null )
			{
				stream.Close();
			}
			
			if( reader != null )
			{
				reader.Close();
			}
		}
	}
	
	
	/// <summary>
	/// Returns null both for an unset entry and for the stored text "null"; otherwise it returns a
	/// copy of the string.
	/// </summary>
	public string GetUser( int key )
	{
		if( playerData == null || playerUserData == null )
		{
			playerUserData = new string[ (int)USER_DATA_KEY.MAX ];
			playerData = new int[ (int)DATA_KEY.MAX ];
			Load();
		}
		
		string user_data	= (string)playerUserData[ key ];

		
		if( user_data == null || user_data.CompareTo( "null" ) == 0 ) {
			return null;
		}
		else {
			return string.Copy(playerUserData[ key ]);
		}
	}
	
	
	//データを初期化
	public void Init()
	{
		//セーブデータを消して初期化
		if( File.Exists( GetPath() + SAVE_FILE_NAME ) == false )
		{
			// Runs only while no save file exists, so after a successful Save later calls do
			// nothing. PlayerPrefs are wiped along with the in-memory data.
			PlayerPrefs.DeleteAll();
			
			// ゲーム内データ初期化
			playerData = null;
			
			//初回起動フラグをオフにしておく
			Set( (int)PlayerData.DATA_KEY.FIRST_FLAG, 1 );
			
			//コンフィグパラメータをデフォルトにしておく
			Set( (int)PlayerData.DATA_KEY.CONFIG_PARAM, CONFIG_DEFAULT_PARAM );

			//コンフィグサウンドレベルをデフォルトにしておく
			Set( (int)PlayerData.DATA_KEY.CONFIG_LEVEL, 1);
			// Nulling playerData above makes the first Set reallocate both arrays and call Load,
			// which finds no file, so only the three values set here differ from zero and null.
			Save();
			
			GameCenterManagerAndroid check = GameCenterManagerAndroid.GetInstance();
			check.SetUser();
			
			// Saved again after check.SetUser runs, so the file reflects any data it sets.
			Save();
			
			Debug.Log( "AA Init PlayerPrefs" );
		}
	}
	
	/// <summary>
	/// Removes everything after the last '/' of FileUtils.GetSaveInternalPath and appends '/', so
	/// "a/b/c" gives "a/b/". A path with no '/' makes LastIndexOf return -1, and Substring then
	/// throws.
	/// </summary>
	public string GetPath()
	{
		string path = FileUtils.GetSaveInternalPath();
		string ret = path.Substring( 0, path.LastIndexOf('/' ) );
		Debug.Log("GetSaveInternalPath: " + ret );
		return ret + "/";
	}

	
	private const string	SAVE_FILE_NAME	=	"PlayerData.dat";
	/// <summary>
	/// MAX_VALUE is the cap that Save(int[]) applies; MAX_EXP and MAX_DESTROY_DATA use the same
	/// value.
	/// </summary>
	public const int MAX_VALUE				= 9999999;
	public const int MAX_EXP				= MAX_VALUE;
	public const int MAX_DESTROY_DATA		= MAX_VALUE;
	/// <summary>
	/// 10000 * 60 = 600000.
	/// </summary>
	public const int MAX_TIME				= 10000 * 60;	//プレイ時間(分)の上限
}
