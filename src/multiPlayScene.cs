/*
 * Drives the multiplayer play scene through the GalaxyBaseScene hooks. Init stops sound, fades in
 * only from a fully faded screen and hands the "Player_1" object to MpGameManager; EachStart
 * caches the player controller that UpdatePlayPlay polls. Play stays in START for one frame, then
 * each PLAY frame handles pause, updates MpGameManager and switches scenes on player death or boss
 * arrival.
 */
using UnityEngine;

public class MultiPlayScene : GalaxyBaseScene
{
	// プレイ中のシーケンス
	private enum PLAY_SEQUENCE{
		START = 0,
		PLAY,
	};
	
	public GameObject playStartPrefab;								// 始まるフラッシュ生成プレハブ
	private GameObject playerObject;							// プレイヤーオブジェクト
	public GameObject pausePrefab;								// ポーズメニューオブジェクト
	protected GameObject pauseObject;							// ポーズオブジェクト
	protected bool pause;										// ポーズフラグ
	protected MonoBehaviour[] refActiveMonoScript;				// 再生停止制御スクリプト
	protected int playSequence;									// 戦闘中のシーケンス
	protected float tapSpace;									// タップのスペース
	protected Texture tapTexture;								// タップ用テクスチャー
	protected MpPlayerController refPlayerController; 			// プレイヤーコントローラ

	// ステージ毎オーバーライド処理
	protected override void EachStart()
	{
		// PlayerControllerを先に呼ぶ
		refPlayerController = MpGameManager.GetPlayerController();

		// ゲーム開始画像生成
		Instantiate( playStartPrefab );
	}

	// シーン開始初期化
	protected override void Init()
	{
		// サウンド停止
		MySound.Stop();
		
		// フェードイン
		if( Fade.GetAlpha() >= 1.0f )
		{
			Fade.FadeRequest(EnumFade.FADE_IN);
		}
		
		// プレイヤーオブジェクト
		playerObject = GameObject.Find ("Player_1");
		MpGameManager.SetNowScene( gameObject );
		MpGameManager.Init (playerObject);
		
		// シーケンス
		playSequence = (int)(PLAY_SEQUENCE.START);

		// タップテクスチャー
		tapTexture = TextureManager.LoadTexture("Fade");
		// tapSpace scales with the base scene's screen height sh; DrawGUI fills a strip that tall
		// along the bottom edge with the tap texture.
		tapSpace = sh * 0.12495001f;
	}

	protected override void UpdatePlay()
	{
		switch( playSequence )
		{
		case (int)(PLAY_SEQUENCE.START):
			UpdatePlayStart();
			break;
		case (int)(PLAY_SEQUENCE.PLAY):
			UpdatePlayPlay();
			break;
		}
	}

	protected override void DrawGUI()
	{
		Draw.DrawTexture( 0, sh-tapSpace, sw, tapSpace, tapTexture);
		MpGameManager.DrawGUI();
	}

	// プレイ開始更新
	protected void UpdatePlayStart()
	{
		playSequence = (int)(PLAY_SEQUENCE.PLAY);
	}
	
	// プレイ更新
	protected void UpdatePlayPlay()
	{
		// ポーズ入力
		if( refPlayerController.InputButtonUpdate( pauseObject != null ) 
		   == (int)(MpGameManager.SCENE_STATE.PAUSE) )
		{
			if( pauseObject == null )
			{
				// ポーズオブジェクト生成
				pauseObject = (GameObject)Instantiate( pausePrefab );
			}else
			{
				Destroy( pauseObject );
			}
		}
		
		// 更新
		MpGameManager.Update ();
		
		// プレイヤー死亡
		if( MpGameManager.IsPlayerDeath() )
		{
			// With a continue available a Continue prefab is loaded from Resources and spawned;
			// otherwise a red fade leads to the gameover scene.
			if( MpGameManager.IsContinue() == true )
			{
				// 続けますか画面へ
				Instantiate( (GameObject)Resources.Load( "Continue" ) );
			}else
			{				
				// リザルトへ
				Fade.SetFadeColor(1.0f,0.0f,0.0f);
				StartChangeScene("gameover");
			}
		}
		
		// ボスが表れたなら
		if( MpGameManager.IsBossAppearFlag() == true &&
		   MpGameManager.GetBossTimer() < 0 )
		{
			// ボス登場シーンへ
			Fade.SetFadeColor(0,0,0);
			StartChangeScene("title");
			MySound.Stop();
		}
	}
}
