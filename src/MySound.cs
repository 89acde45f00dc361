/*
 * Plays clips set in the inspector, indexed by SOUND_LIST, through one AudioSource that survives
 * scene loads. Awake copies the clips and the audio source into static fields, so the static Play
 * and Stop work from anywhere; the sounds array must follow the SOUND_LIST order. A loop request
 * replaces the source's current clip, and one-shots overlap on the same source. Explosion and hit
 * sounds are rate limited by per-sound lock timers that Update counts down.
 */
using UnityEngine;

public class MySound : MonoBehaviour
{
	public enum SOUND_LIST
	{
		NO_SOUND = 0,			//0 なし
		BGM_01,					//1 タイトル用
		BGM_02,					//2 ゲームシーン用
		JINGLE_START,			//3 ゲームスタート時のジングル
		JINGLE_CLEAR,			//4 ステージクリア時
		JINGLE_GAME_OVER,		//5 コンテニューに失敗したとき
		
 		SE_EXPLOSION_ZAKO,		//6 ザコ破壊  
		SE_EXPLOSION_BOSS,		//7 ボス破壊
		SE_EXPLOSION_BOSS_CHILD,//8 ボスの子機破壊  
		SE_EXPLOSION_BOSS_JIKI,	//9 自機破壊  
		
		SE_HIT_VALCAN,			//10 バルカンヒット  
		SE_HIT_LASER,			//11 レーザーヒット  
		SE_HIT_LAUNCHAR,		//12 ランチャーヒット  
		
		SE_SHOT_VULCAN_MIN,		//13 バルカン発射０  
		SE_SHOT_VULCAN_MAX,		//14 バルカン発射２  
		SE_SHOT_LASER_MIN,		//15 レーザー発射０  
		SE_SHOT_LASER_MAX,		//16 レーザー発射２  
		SE_SHOT_LAUNCHAR_MIN,	//17 ランチャー発射０  
		SE_SHOT_LAUNCHAR_MAX,	//18 ランチャー発射２  
		
		SE_POWER_UP,			//19 19パワーアップ  
		SE_CHANGE,				//20 武器チェンジの〆音
		SE_UNION,				//21 変形音  
		SE_DECIDE,				//22 決定店  
		SE_CANCEL,				//23 キャンセル音  
		SE_SELECT,				//24 セレット音  
		SE_BOOST,				//25 ブーストチェンジ時音  
	
		MAX,
	}
	
	public enum SOUND_MENU
	{
		ONCE = 0,			//一度きりの再生
		LOOP,				//ルーピング
		CREATE_ONCE,		//自己消滅型
		
		MAX,
	}
	//-------------------------------------------------
	private const float ROCK_TIME = 0.5f;
	
	public AudioClip[] sounds;
	
	private static float[]		rockTimes;
	
	private static AudioClip[] 	sSounds;
	private static AudioSource	sRefAudio;
	private static float		sVolume;
	
	private void Awake()
	{
		DontDestroyOnLoad( this.gameObject );
		
		sSounds   = sounds;
		sRefAudio = GetComponent<AudioSource>();
		sVolume   = 0.5f;
		
		rockTimes = new float[ (int)SOUND_LIST.MAX ];
	}
	
	private void Update()
	{
		float dt = Time.deltaTime;
		// Only the explosion and hit sounds, indices 6 to 12, are counted down. Their timers keep
		// falling below zero until Play sets them again.
		for ( int i = (int)SOUND_LIST.SE_EXPLOSION_ZAKO, max = (int)SOUND_LIST.SE_HIT_LAUNCHAR; i <= max; i ++ ) {
			rockTimes[ i ] -= dt;
		}
	}
	
	//再生
	public static void Play( SOUND_LIST list, SOUND_MENU menu )
	{
		// A missing or unassigned clip is ignored without playing anything.
		if ( sSounds == null || (int)list >= sSounds.Length || sSounds[(int)list] == null ) {
			return;
		}
	
		//ルーピング再生なら・・・
		if ( menu == SOUND_MENU.LOOP ){
			sRefAudio.volume = sVolume;
			sRefAudio.clip	 = sSounds[(int)list];
			sRefAudio.Play();
			return;
		}
		//多重発生防止処理
		if ( rockTimes[(int)list] > 0 ) {
			return;
		}
		if ( ( list != SOUND_LIST.SE_EXPLOSION_BOSS )
				&&
				( SOUND_LIST.SE_EXPLOSION_ZAKO <= list && list <= SOUND_LIST.SE_HIT_LAUNCHAR ) ) {
			rockTimes[(int)list] = ROCK_TIME;
		}
		//1度限りの再生処理なら・・・
		if ( menu == SOUND_MENU.ONCE ){
			sRefAudio.volume = sVolume;
			sRefAudio.PlayOneShot( sSounds[(int)list] );
		}
		else if ( menu == SOUND_MENU.CREATE_ONCE ) {
			sRefAudio.volume = sVolume;
			// PlayClipAtPoint plays through its own temporary object at the origin and takes
			// sVolume as that object's volume.
			AudioSource.PlayClipAtPoint( sSounds[(int)list], Vector3.zero, sVolume );
		}
	}
	
	//ストップ
	public static void Stop()
	{
		if ( sRefAudio != null ) {
			sRefAudio.Stop();
		}
	}
	
	//音量調整
	public static void setVolume( int volume )
	{
		// Example: volume 5 gives 0.5 and 10 gives 1.0; the new value applies from the next Play
		// call.
		sVolume = volume * 100 / 1000.0f;
	}
}
