/*
 * Runs one global full-screen fade through static state. FadeRequest or the Request helpers set
 * the direction, duration and start time, Update derives alpha from elapsed real time, and DrawGUI
 * paints the tinted Fade texture at that alpha. Init must run first so the texture is loaded. A
 * fade-in ends at alpha 0; a fade-out ends at alpha 1 and keeps the screen covered until another
 * fade starts, unless RequestFadeALL chained it into a fade-in.
 */
using UnityEngine;


public class Fade {

	// 定数
	const float DEFAULT_FADE_TIME	= 0.125f;


	// フェード描画に利用するテクスチャ
	private static Texture fadeTexture;
	
	// フェードのパラメータ
	private static float fadeA;
	/// <summary>
	/// The tint starts as black (all zero) until SetFadeColor or a colored request sets it.
	/// </summary>
	private static float fadeR;
	private static float fadeG;
	private static float fadeB;
	
	// フェードを切り替えるまで・切り替わって表示するまでの時間(単位：秒)
	private static float fadeTime;
	
	// フェード中の経過時間
	private static float elapsedTime;
	private static float startTime;
	
	// フェードの切り替え方 EnumFade参照
	private static EnumFade	fadeDirection;

	/// <summary>
	/// Only RequestFadeALL sets this; while it is true, the end of a fade-out starts a fade-in, and
	/// it is cleared only when a fade reaches the stop branch.
	/// </summary>
	private static bool allFlag;

	private static bool isRun;

	
	/********************************************************/
	//Fadeを初期化する関数
	//
	public static void Init()
	{
		
		elapsedTime		= 0;
		fadeTime		= DEFAULT_FADE_TIME;
		fadeDirection	= EnumFade.FADE_STOP;
		//フェードに利用するテクスチャを読み込む
		fadeTexture		= TextureManager.LoadTexture("True/Effect/Fade");
	}

	/********************************************************/
	//フェードを更新するための関数
	//
	public static void Update()
	{
		if( fadeDirection == EnumFade.FADE_STOP ){ return ; }
	
		// Because this uses real time since startup, the fade keeps its pace when Time.timeScale
		// changes or is 0.
		elapsedTime = Time.realtimeSinceStartup - startTime;

		float	f_t;
		float	f_tA;
		bool	f_flag;

		f_tA	= elapsedTime;
		// With fadeTime 0.125, a point 0.0625 s in gives f_t 0.5, so alpha is 0.5 in either
		// direction.
		f_t		= f_tA / fadeTime;	
		f_flag	= false;
		
		if( f_t >= 1.0f )
		{
			f_t	  = 1.0f;
			f_flag  = true;
		}

		// fadeDirectionによってfadeAを変化させる
		if (fadeDirection == EnumFade.FADE_IN) {
			fadeA = 1.0f - f_t;
		} else {
			fadeA = f_t;
		}
		
		// フェード状態を解除する
		if( f_flag )
		{

			// フェードアウト後自動でフェードインした場合
			if (fadeDirection == EnumFade.FADE_OUT && allFlag) {
				
				Debug.Log("fadeTime: " + fadeTime);
				
				// The fade-in reuses the fade-out duration, so RequestFadeALL(1.0) runs 0.5 s out,
				// then 0.5 s in.
				FadeRequest(EnumFade.FADE_IN, fadeTime);
			}
			// フェードインで終了
			else {
			
				fadeDirection = EnumFade.FADE_STOP;
				elapsedTime = 0;
				allFlag	    = false;
				isRun = false;
			}
		}
	}
	
	
	/********************************************************/
	//フェードを描画するための関数
	//
	public static void DrawGUI()
	{
		// Drawing happens whenever alpha is above zero, including after a finished fade-out, so a
		// completed fade-out stays on screen.
		if( fadeA <= 0.0f ){return;}
		int		f_w;
		int		f_h;
		float	f_x;
		float	f_y;

		f_w = Screen.width;
		f_h = Screen.height;
		
		f_x = 0.0f;
		f_y = 0.0f;

		//フェードを描画する描画深度を指定(-1000で一番後)
		GUI.depth = -1000;			
				
		Draw.SetColor( fadeR, fadeG, fadeB , fadeA );
		
		GUI.DrawTexture(new Rect(f_x,f_y,f_w,f_h), fadeTexture);

	}

	/********************************************************/
	//フェードをリクエストするための関数
	//フェード指定なしだとデフォルト基準の時間でリクエスト
	//
	public static void FadeRequest( EnumFade fadeType )
	{
		FadeRequest( fadeType, DEFAULT_FADE_TIME );
	}

	/********************************************************/
	//フェード中はフェード関連の値をセットしてフェードを実行する
	//
	public static void FadeRequest(EnumFade fadeType, float time)
	{
		isRun = true;
		fadeTime = time;
		elapsedTime = 0.0f;
		
		startTime = Time.realtimeSinceStartup;

		// The sign of the enum value picks the direction: below zero starts a fade-in from full
		// alpha, and above zero a fade-out from zero.
		if (fadeType < 0) {

			fadeDirection = EnumFade.FADE_IN;
			fadeA = 1.0f;
		} else if (fadeType > 0) {

			fadeDirection = EnumFade.FADE_OUT;
			fadeA = 0.0f;
		} else {

			// Stop leaves fadeA as it was and clears isRun.
			fadeDirection = EnumFade.FADE_STOP;
			isRun = false;
		}
	}
	
	/********************************************************/
	//フェードがどんな状態にあるか知りたい時のための関数
	//
	public static bool IsRun()
	{
		return isRun;
	}

	/********************************************************/
	//フェードのaをゲットする
	//
	public static float GetAlpha()
	{
		return fadeA;
	}

	/********************************************************/
	//フェードの色を設定する
	//
	public static void SetFadeColor(float r, float g, float b)
	{
		fadeR = r;
		fadeG = g;
		fadeB = b;
		
	}
	
	/********************************************************/
	// フェードイン
	//

	//--------------------------
	// 白
	//--------------------------
	public static void RequestFadeInWhite() {
		SetFadeColor(1, 1, 1);
		FadeRequest( EnumFade.FADE_IN, DEFAULT_FADE_TIME );	
	}
	
	//--------------------------
	// 黒
	//--------------------------
	public static void RequestFadeInBlack() {
		SetFadeColor(0, 0, 0);
		FadeRequest( EnumFade.FADE_IN, DEFAULT_FADE_TIME );
	}

	/********************************************************/
	// フェードアウト
	//
	
	//--------------------------
	// 白
	//--------------------------
	public static void RequestFadeOutWhite() {
		SetFadeColor(1, 1, 1);
		FadeRequest( EnumFade.FADE_OUT, DEFAULT_FADE_TIME );	
	}
	
	//--------------------------
	// 黒
	//--------------------------
	public static void RequestFadeOutBlack() {
		SetFadeColor(0, 0, 0);
		FadeRequest( EnumFade.FADE_OUT, DEFAULT_FADE_TIME );
	}

	public static void RequestFadeInWhite(float time) {
		SetFadeColor(1, 1, 1);
		FadeRequest( EnumFade.FADE_IN, time );	
	}
	
	public static void RequestFadeInBlack(float time) {
		SetFadeColor(0, 0, 0);
		FadeRequest( EnumFade.FADE_IN, time );
	}

	public static void RequestFadeOutWhite(float time) {
		SetFadeColor(1, 1, 1);
		FadeRequest( EnumFade.FADE_OUT, time );	
	}
	
	public static void RequestFadeOutBlack(float time) {
		SetFadeColor(0, 0, 0);
		FadeRequest( EnumFade.FADE_OUT, time );
	}



	public static void RequestFadeALL(float time) {
		FadeRequest( EnumFade.FADE_OUT, time / 2 );
		// FadeRequest leaves allFlag alone, so setting it afterward lets the chained fade-in in
		// Update happen.
		allFlag  = true;

	}

}
