/*
 * Holds the screen edges in world space and a cosine table for fast approximate trigonometry.
 * InitMath sets all of it and must run after the main camera exists and before any getter or
 * t_Cos/t_Sin call. The edges come from projecting screen corners through Camera.main at a depth
 * equal to the camera's height and then flattening them to y = 0.
 */
using UnityEngine;

public class MyMath
{
	private static float M_PI = 3.1415927f;
	
	//乱数初期化
	//座標系情報取得
	public static void InitMath()
	{
		Random.seed = ( int )System.DateTime.Now.Ticks;
		
		screenW = Screen.width;
		screenH = Screen.height;
		
		mainCamera = Camera.main;
		//画面の端を取得
		//  WindowY - 320 / ( WindowY / 2 ) = 0.12495f
		float OFFSET_Y = screenH * 0.12495f;
		float posY = mainCamera.transform.position.y;
		screenTopLeftOfWorld     = mainCamera.ScreenToWorldPoint(new Vector3(0,           screenH, posY ));
		screenTopRightOfWorld    = mainCamera.ScreenToWorldPoint(new Vector3(screenW,     screenH, posY ));
		screenBottomLeftOfWorld  = mainCamera.ScreenToWorldPoint(new Vector3(0,           OFFSET_Y, posY ));
		screenBottomRightOfWorld = mainCamera.ScreenToWorldPoint(new Vector3(screenW,     OFFSET_Y, posY ));
		// Only x and z are used afterwards: left and right come from x, top and bottom from z.
		screenTopLeftOfWorld.y = 0.0f;
		screenTopRightOfWorld.y = 0.0f;
		screenBottomLeftOfWorld.y = 0.0f;
		screenBottomRightOfWorld.y = 0.0f;
		screenLeft   = screenTopLeftOfWorld.x;
		screenRight  = screenTopRightOfWorld.x;
		screenTop    = screenTopLeftOfWorld.z;
		screenBottom = screenBottomLeftOfWorld.z;
		
		g_SinCos_num   = -1;
		g_SinCos_table = null;
		SinCos_init( 90 );
	}

	//計算用関数
	private static void SinCos_init( int num )
	{
		g_SinCos_table = new float[ num + 1 ];
		g_SinCos_num = num;
		for ( int i = 0; i <= num; i ++ ) {
			// Entry i holds cos(i·90°/num), so with num 90 the table steps one degree at a time
			// from cos 0° = 1 to cos 90° ≈ 0.
			g_SinCos_table[ i ] = Mathf.Cos( i * M_PI / 2 / num );
		}
	}

	public static float t_Cos( float x )
	{
		float e = 1;	
		if ( x < 0 ) x = -x;
		// The angle is reduced first: take |x|, express it in half-turns, fold it into [0,1], then
		// use cos(π − a) = −cos a to fold it into [0,0.5] with the sign in e.
		x /= M_PI;
		x -= (int)( x / 2 ) * 2;
		if ( x > 1 ) x = 2 - x;
		if ( x > 0.5f ) {
			x = 1 - x;
			e = -1;
		}
		// Example: for x = 2π/3, x becomes 0.6667, is folded to 0.3333 with e = −1, and gives
		// index (int)59.99 = 59. The result is −cos 59° ≈ −0.515 against the exact −0.5, because
		// the index is truncated.
		int n = (int)( x * 2 * g_SinCos_num );
		return e * g_SinCos_table[ n ];
	}

	public static float t_Sin( float x )
	{ 
		// Uses sin x = cos(x − π/2).
		return t_Cos( x - M_PI / 2 );
	}
	
	//座標取得
	public static float GetScreenLeftOfWorld()
	{
		return screenLeft;
	}
	public static float GetScreenRightOfWorld()
	{
		return screenRight;
	}
	public static float GetScreenTopOfWorld()
	{
		return screenTop;
	}
	public static float GetScreenBottomOfWorld()
	{
		return screenBottom;
	}
	
	private static float screenW;
	private static float screenH;
	//ワールド座標系
	private static Vector3 screenTopLeftOfWorld;
	private static Vector3 screenTopRightOfWorld;
	private static Vector3 screenBottomLeftOfWorld;
	private static Vector3 screenBottomRightOfWorld;
	private static float screenLeft;
	private static float screenRight;
	private static float screenTop;
	private static float screenBottom;
	private static Camera mainCamera;
	
	private static int		g_SinCos_num;
	private static float[]	g_SinCos_table;
}
