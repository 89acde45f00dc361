/*
 * Per-object version of the fade: the component paints its own full-screen overlay from OnGUI,
 * advances it with scaled frame time in Update, and by default destroys its GameObject once the
 * fade ends. Requests set the direction and duration. RequestFadeALL chains a fade-out into a
 * fade-in of equal length, and SetDestroy(false) keeps the object alive.
 */
using UnityEngine;


public class FadePrefab : MonoBehaviour {
	
	// 定数
	const float DEFAULT_FADE_TIME = 0.125f;
	
	
	// フェード描画に利用するテクスチャ
	private Texture fadeTexture;
	
	// フェードのパラメータ
	private float fadeA;
	private float fadeR;
	private float fadeG;
	private float fadeB;
	
	// フェードを切り替えるまで・切り替わって表示するまでの時間(単位：秒)
	private float fadeTime;
	
	// フェード中の経過時間
	private float elapsedTime;
	
	// フェードの切り替え方 EnumFade参照
	private EnumFade fadeDirection;
	
	private bool allFlag;
	
	private bool isRun;
	/// <summary>
	/// Awake sets this to true; while it is set, the GameObject is destroyed as soon as any fade
	/// reaches the stop branch, which also removes a finished fade-out cover.
	/// </summary>
	private bool isDestroy;
	
	
	/********************************************************/
	//Fadeを初期化する関数
	//
	public void Awake()
	{
		isDestroy    = true;
		elapsedTime	 = 0;
		fadeTime	 = DEFAULT_FADE_TIME;
		fadeDirection= EnumFade.FADE_STOP;
		//フェードに利用するテクスチャを読み込む
		fadeTexture	 = TextureManager.LoadTexture("True/Effect/Fade");
	}
	
	/********************************************************/
	//フェードを更新するための関数
	//
	public void Update()
	{
		if( fadeDirection == EnumFade.FADE_STOP ){ return ; }
		
		// Accumulating Time.deltaTime makes the fade slow down or pause with Time.timeScale,
		// unlike the static Fade, which uses real time.
		elapsedTime += Time.deltaTime;
		
		float	f_t;
		float	f_tA;
		bool	f_flag;
		
		f_tA	= elapsedTime;
		f_t		= f_tA / fadeTime;	
		f_flag	= false;
		
		// The fade ends only once elapsed time exceeds the duration; a frame landing exactly on it
		// keeps the fade running one more frame.
		if( f_t > 1.0f )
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
		if( f_flag ) {
			
			// フェードアウト後自動でフェードインした場合
			if (fadeDirection == EnumFade.FADE_OUT && allFlag) {
				// The fade-in gets the same duration, so the total matches the time given to
				// RequestFadeALL.
				FadeRequest(EnumFade.FADE_IN, fadeTime);
			}
			// フェードインで終了
			else {
			
				fadeDirection = EnumFade.FADE_STOP;
				
				elapsedTime = 0;
				allFlag	    = false;
				isRun = false;
				if(isDestroy) {
					// Destroying the whole GameObject removes this component too, so no further
					// OnGUI draws happen.
					Destroy(base.gameObject);
				}
			}
		}			
	}
	
	
	/********************************************************/
	//フェードを描画するための関数
	//
	public void OnGUI()
	{
		// Unity calls OnGUI itself; nothing is drawn until a fade has raised alpha above zero.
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
		
	}  // OnGUI()
	
	/********************************************************/
	//フェードをリクエストするための関数
	//フェード指定なしだとデフォルト基準の時間でリクエスト
	//
	public void FadeRequest( EnumFade fadeType )
	{
		FadeRequest(fadeType, DEFAULT_FADE_TIME);
	}
	
	/********************************************************/
	//フェード中はフェード関連の値をセットしてフェードを実行する
	//
	public void FadeRequest(EnumFade fadeType, float time)
	{
		isRun = true;
		fadeTime = time;
		elapsedTime = 0.0f;

		
		// As in the static Fade, the sign of the enum value picks the direction; zero stops the
		// fade without touching alpha.
		if (fadeType < 0) {
			fadeDirection = EnumFade.FADE_IN;
			fadeA         = 1.0f;
		} else if (fadeType > 0) {
			fadeDirection = EnumFade.FADE_OUT;
			fadeA         = 0.0f;
		} else {
			fadeDirection = EnumFade.FADE_STOP;
			isRun = false;
		}
	}
	
	/********************************************************/
	//フェードがどんな状態にあるか知りたい時のための関数
	//
	public bool IsRun()
	{
		return isRun;
	}
	

	
	/********************************************************/
	//フェードの色を設定する
	//
	public void SetFadeColor(float r, float g, float b)
	{
		// The tint starts as black (all zero) until it is set.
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
	public void RequestFadeInWhite() {
		SetFadeColor(1, 1, 1);
		FadeRequest( EnumFade.FADE_IN );	
	}
	
	//--------------------------
	// 黒
	//--------------------------
	public void RequestFadeInBlack() {
		SetFadeColor(0, 0, 0);
		FadeRequest( EnumFade.FADE_IN);
	}
	
	/********************************************************/
	// フェードアウト
	//
	
	//--------------------------
	// 白
	//--------------------------
	public void RequestFadeOutWhite() {
		SetFadeColor(1, 1, 1);
		FadeRequest( EnumFade.FADE_OUT );	
	}
	
	//--------------------------
	// 黒
	//--------------------------
	public void RequestFadeOutBlack() {
		SetFadeColor(0, 0, 0);
		FadeRequest( EnumFade.FADE_OUT );
	}
	
	public void RequestFadeInWhite(float time) {
		SetFadeColor(1, 1, 1);
		FadeRequest( EnumFade.FADE_IN, time );	
	}
	
	public void RequestFadeInBlack(float time) {
		SetFadeColor(0, 0, 0);
		FadeRequest( EnumFade.FADE_IN, time );
	}

	public void RequestFadeOutWhite(float time) {
		SetFadeColor(1, 1, 1);
		FadeRequest( EnumFade.FADE_OUT, time );	
	}
	
	public void RequestFadeOutBlack(float time) {
		SetFadeColor(0, 0, 0);
		FadeRequest( EnumFade.FADE_OUT, time );
	}
	
	public void RequestFadeALL(float time) {
		FadeRequest( EnumFade.FADE_OUT, time / 2 );
		allFlag  = true;
		
	}
	
	public void SetDestroy(bool flag) {
		isDestroy = flag;
	}
	
}
