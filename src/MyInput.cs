/*
 * Polls Unity mouse and touch input once per frame and keeps per-frame flags for three mouse
 * buttons and up to two fingers. InitInput must run before the first Update, because it allocates
 * every array the other methods index. Update refreshes the mouse flags first, then the touch data
 * and tap timing. Last it runs the scroll state machine, which passes the movement of the first
 * finger to Draw.scrollScreen. The queries read only state stored by the last Update, so every
 * caller sees the same frame.
 */
using UnityEngine;

public class MyInput
{
	public static void InitInput()
	{
		// Each flag is 1 when set and -1 when clear; indices 0 to 2 are the mouse button numbers
		// passed to Input.
		nowMouseClick = new int[3];
		lastMouseClick = new int[3];
		nowMousePush = new int[3];
		nowMouseRelease = new int[3];
		nowTimeClick = new float[3];
		lastTimeClick = new float[3];
		for( int i = 0; i < 3; i ++ ){
			nowMouseClick[i] = -1;
			lastMouseClick[i] = -1;
			nowMousePush[i] = -1;
			nowMouseRelease[i] = -1;
			nowTimeClick[i] = 0;
			lastTimeClick[i] = 0;
		}
		mousePos.x = mousePos.y = 0;
		
		touchCount = 0;
		// The arrays hold two fingers; UpdateTouch clamps touchCount to match.
		touchData = new MyTouch[2];
		nowTimeTouch = new float[2];
		lastTimeTouch = new float[2];
		tapCount = new int[2];
		isTap = new bool[2];
	}
	
	public static void Update()
	{
		UpdateMouse();
		UpdateTouch();
		
		TouchSlide();
	}
	
	//マウス情報更新
	private static void UpdateMouse()
	{
		mousePos = Input.mousePosition;
		
		//前回の時間を更新
		for ( int i = 0; i < 3; i ++ ) {
			// The previous press time is saved before a new press overwrites it, so
			// GetMouseDoubleClick can compare this press with the one before.
			lastTimeClick[i] = nowTimeClick[i];
			lastMouseClick[i] = nowMouseClick[i];
		}
		
		//クリック時間を更新現在
		for ( int i = 0; i < 3; i ++ ) {
			nowMouseClick[i]   = -1;
			nowMousePush[i]    = -1;
			nowMouseRelease[i] = -1;
			if ( Input.GetMouseButtonDown( i ) ) {	nowMouseClick[i]    = 1;	nowTimeClick[i] = Time.time;	}
			if ( Input.GetMouseButton( i ) ) 	 {	nowMousePush[i]     = 1;	}
			if ( Input.GetMouseButtonUp( i ) ) 	 {	nowMouseRelease[i]  = 1;	}
		}
	}
	
	//マウスのボタンが押された
	public static bool GetMousePush( int mouseButton )
	{
		return ( nowMousePush[ mouseButton ] == 1 );
	}
	//マウスのボタンが単発で押された
	public static bool GetMouseClick( int mouseButton )
	{
		return ( nowMouseClick[ mouseButton ] == 1 );
	}
	//マウスのボタンが離された
	public static bool GetMouseRelease( int mouseButton )
	{
		return ( nowMouseRelease[ mouseButton ] == 1 );
	}
	//マウスのボタンがダブルクリック
	public static bool GetMouseDoubleClick( int mouseButton )
	{
		// A double click here needs a press on this frame and an earlier press within
		// 0.4 seconds.
		if ( nowMouseClick[mouseButton] != 1 ) {
			return false;
		}
		// Example: presses at 10.0 s and 10.3 s are 0.3 s apart, a double click; a second press at
		// 10.5 s would be 0.5 s apart, which exceeds 0.4.
		if ( Time.time - lastTimeClick[mouseButton] > 0.4f ) {
			return false;
		}
		return true;
	}
	//座標
	public static Vector2 GetMousePos()
	{
		float x = mousePos.x;
		// Flips y so the origin is at the top left; Input.mousePosition measures from the bottom
		// left.
		float y = Screen.height - mousePos.y;
		return new Vector2( x, y );
	}
	
	//マルチタッチで指がいくつ触れているか調べる
	//指が指定本数以上触れているか調べるので指定本数ではないことに注意
	public static bool GetTouch( int count )
	{
		if ( count <= 0 ) {
			return false;
		}
		// Example: with two fingers down, GetTouch(1) and GetTouch(2) are true and GetTouch(3) is
		// false, because touchCount never exceeds 2.
		if ( touchCount >= count ) {
			return true;
		}
		return false;
	}
	//指 i がタッチされたタイミングか調べる
	public static bool GetTouchBegan( int i )
	{
		if ( i < 0 || touchCount <= i ) {
			return false;
		}
		if ( GetTouch( i + 1 ) == false ) {
			return false;
		}
		if ( touchData[i].touch.phase == TouchPhase.Began ) {
			return true;
		}
		return false;
	}
	//指 i がタッチを離したタイミングか調べる
	public static bool GetTouchRelease( int i )
	{
		if ( i < 0 || touchCount <= i ) {
			return false;
		}
		if ( touchData[i].touch.phase == TouchPhase.Ended ) {
			return true;
		}
		return false;
	}
	
	//指 i のtouch情報を取得
	public static MyTouch GetTouchData( int i )
	{
		if ( i < 0 || touchCount <= i ) {
			return null;
		}
		return touchData[i];
	}
	//指 i の位置を取得
	public static Vector2 GetTouchPos( int i )
	{
		// Callers must check that finger i is down this frame, for example with GetTouch(i + 1),
		// because entries beyond touchCount are null.
		return touchData[i].touch.position;
	}
	//指 i の調整位置を取得
	public static Vector2 GetTouchAjustPos( int i )
	{
		float x = touchData[i].touch.position.x;
		float y = Screen.height - touchData[i].touch.position.y;
		return new Vector2( x, y );
	}
	
	
	//指 i の現在のタイマーから、TAP_INTERVALまでの間にタッチを離した回数を指定
	public static int GetTap( int id )
	{
		return tapCount[id];
	}
	//ダブルクリックの有効なタイミングか調べる
	public static bool IsTap( int id )
	{
		return isTap[id];
	}
	
	//マルチタッチで指がタッチされているか更新
	private static void UpdateTouch()
	{
		for ( int i = 0; i < 2; i ++ ) {
			touchData[i]	  = null;
			// lastTimeTouch holds the latest press time from earlier frames unless a new tap
			// window below resets it to this frame's press.
			lastTimeTouch[i]  = nowTimeTouch[i];	//前回のタイマー
		}
		
		touchCount = Input.touchCount;
		if ( touchCount > 2) {
			touchCount = 2;
		}
		
		for ( int i = 0; i < touchCount; i ++ ) {
			touchData[i] = new MyTouch();
			touchData[i].touch = Input.touches[i];
			if ( touchData[i].touch.phase == TouchPhase.Began ) {	//タイマーの更新
				nowTimeTouch[i] = Time.time;
				//ダブリタップ判定中ではない　かつ　指１つ以上でタッチされている
				if ( isTap[i] == false ) {
					// Opening a tap window sets the reference time to this press, so the timing
					// below counts releases from it.
					lastTimeTouch[i] = nowTimeTouch[i];		//前回のタイマー初期化
					isTap[i]         = true;				//ダブリタップ判定を有効
					tapCount[i]		 = 0;					//タップカウントを初期化
				}
			}
		}
		
		for ( int i = 0; i < 2; i ++ ) {
			// Example: a press at 5.00 s opens the window, and a release at 5.20 s gives a diff of
			// 0.20. That lies between 0.01 and 0.3, so tapCount becomes 1. From 5.30 s on isTap is
			// cleared, and the next press opens a new window.
			float diff = Time.time - lastTimeTouch[i];	//時間の差分
			// Releases within the first 0.01 s after the reference press are not counted.
			if ( diff < TAP_INVALID_TIME ) {	//TAP以下の時間はスクロールのみ
				continue;
			}
			if ( diff < TAP_INTERVAL ) {	//タップの判定時間内
				// The i < touchCount check guards touchData[i], which is null for a finger that is
				// not down this frame.
				if ( i < touchCount ) {
					if ( touchData[i].touch.phase == TouchPhase.Ended ) {
						tapCount[i] ++;
					}
				}
			}
			else {	//タップの判定時間終了
				isTap[i] = false;
			}
		}
	}
	
	//画面スクロール
	public static void TouchSlide()
	{
		// State 0 waits for finger 0 to begin; state 1 scrolls while GetTouch(1) holds, that is
		// while at least one finger is down.
		if ( touchSlideState == 0 ) {
			if ( GetTouchBegan( 0 ) ) {
				touchSlidePos = GetTouchData( 0 ).touch.position;	//タッチ座標を記録
				touchSlideState = 1;
			}
		}
		else if ( touchSlideState == 1 ) {
			if ( GetTouch( 1 ) ) {	//もうひとつ指がタッチされている
				MyTouch tch = GetTouchData( 0 );
				Touch touch = tch.touch;
				if ( touch.phase == TouchPhase.Moved ) {
					// Each move scrolls by the change since the last recorded position and then
					// records the new one, so the scrolls add up to the finger's path. Example: a
					// move from (100,200) to (110,190) scrolls by (10,-10).
					Vector2 diff   = touch.position - touchSlidePos;
					Draw.scrollScreen( diff );
					touchSlidePos  = touch.position;
				}
			}
			else {
				touchSlideState = 0;
			}
		}
	}
	
	//デバイス情報取得
	public static DeviceOrientation GetDeviceOrientation()
	{
		return Input.deviceOrientation;
	}
	
	//指定デバイスの向きであるか調べる
	public static bool IsDeviceOrientation( DeviceOrientation device )
	{
		return (Input.deviceOrientation == device );
	}
	
	/// <summary>
	/// IsTap stays true until this much time has passed since the reference press.
	/// </summary>
	public const float TAP_INTERVAL   = 0.3f;	//タップと判定される時間
	private const float TAP_INVALID_TIME = 0.01f;  
	private const int touchIndex   = 2;	//使用指の本数
	
	private static int[] 	nowMouseClick;
	private static int[]	lastMouseClick;
	private static int[] 	nowMousePush;
	private static int[] 	nowMouseRelease;
	private static float[]	nowTimeClick;		//クリック時間
	private static float[]	lastTimeClick;		//クリック時間前回
	private static Vector2	mousePos;
	
	private static int 		touchCount;			//触れている指の本数
	private static MyTouch[] 	touchData;		//指ごとの情報
	private static float[] 	nowTimeTouch;		//指ごとのタッチ時間
	private static float[] 	lastTimeTouch;		//指ごとのタッチ時間
	private static int[]	tapCount;			//ダブルタップカウント
	private static bool[]	isTap;			//指ごとのダブルタップ有効
	
	private static float 	touchSlideTime;		//画面スクロール
	private static int 		touchSlideState;	//画面スクロール
	private static Vector2 	touchSlidePos;		//画面スクロール
}
