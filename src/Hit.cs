/*
 * Converts the main camera's view into world-space screen edges and tests positions and shapes
 * against them. InitHit must run before any edge test, because it fills the static edges from
 * Camera.main, and the edges are not refreshed if the camera later moves. Screen left and right
 * map to world x, and screen top and bottom map to world z. The Adjust methods clamp a position
 * inside the bounds and report the crossed sides as SCREEN_OUT_FLAG bits; the other tests only
 * answer in or out.
 */
using UnityEngine;


public class Hit : MonoBehaviour {

	// HitScreenOutAdjust の戻り値のビット
	public enum SCREEN_OUT_FLAG
	{
		LEFT	= 0x0001,
		RIGHT	= 0x0002,
		TOP		= 0x0004,
		BOTTOM	= 0x0008,
	}

	/* 定数定義 */
	public const float	SCREEN_OUT_MARGIN		= 5f;					// m単位


	/* フィールド変数 */
	// 座標変換用
	private static float screenW;			// pixel単位 
	private static float screenH;			// pixel単位 
	private static Vector3 screenTopLeftOfWorld;		// Pixel座標のScreen左上座標のm座標
	private static Vector3 screenTopRightOfWorld;		// Pixel座標のScreen右上座標のm座標
	private static Vector3 screenBottomLeftOfWorld;	// Pixel座標のScreen左下座標のm座標
	private static Vector3 screenBottomRightOfWorld;	// Pixel座標のScreen右下座標のm座標

	private static float screenLeft;					// screenTopLeftOfWorld.xの値
	private static float screenRight;					// screenTopRightOfWorld.xの値
	private static float screenTop;					// screenTopLeftOfWorld.zの値
	private static float screenBottom;				// screenBottomLeftOfWorld.zの値

	/// <summary>
	/// World z of a line set a fixed fraction of the screen height above the bottom edge;
	/// HitTapScreenOutAdjust keeps positions above it.
	/// </summary>
	private static float tapScreenBottom;				// タップ移動制限位置

	private static Camera mainCamera;
	
	
	public static void InitHit() {
		
		screenW = Screen.width;
		screenH = Screen.height;
		
		mainCamera = Camera.main;
		
		// Using the camera height as the screen-point depth puts each corner that far in front of
		// the camera.
		float cameraPositionY = mainCamera.transform.position.y;
		// Camera.cameraToWorldMatrixに依存
		// nが取る座標はScreen左上(0, 0)に基づく値
		// zが取る座標はCamera位置に基づくローカル値なので注意が必要
		screenTopLeftOfWorld		= mainCamera.ScreenToWorldPoint(new Vector3(0, 		screenH,	cameraPositionY));
		screenTopRightOfWorld		= mainCamera.ScreenToWorldPoint(new Vector3(screenW,	screenH,	cameraPositionY));
		screenBottomLeftOfWorld	= mainCamera.ScreenToWorldPoint(new Vector3(0,		0,	cameraPositionY));
		screenBottomRightOfWorld	= mainCamera.ScreenToWorldPoint(new Vector3(screenW,	0,	cameraPositionY));

		Vector3 tapScreenBottomOfWorld	= mainCamera.ScreenToWorldPoint(new Vector3(0,		screenH * 0.12495001f,	cameraPositionY));

		screenTopLeftOfWorld.y		= 0.0f;					// 画面外にいるかを確認するためのNON原点座標を出しているので0に設定
		screenTopRightOfWorld.y	= 0.0f;
		screenBottomLeftOfWorld.y	= 0.0f;
		screenBottomRightOfWorld.y= 0.0f;
		
		
		// 画面端を求める
		// pixelからm単位への変換が終了している前提
		screenLeft	=	screenTopLeftOfWorld.x;
		screenRight	=	screenTopRightOfWorld.x;
		screenTop		=	screenTopLeftOfWorld.z;
		screenBottom	=	screenBottomLeftOfWorld.z;

		tapScreenBottom	= tapScreenBottomOfWorld.z;
	}


	/* Public Function */
	// Rect/Rect当たり判定
	public static bool HitRectRect(
			float x1,
			float y1,
			float w1,
			float h1,
			float x2,
			float y2,
			float w2,
			float h2
		) {

		// The comparisons are strict, so rectangles that only share an edge do not overlap:
		// (0,0,10,10) and (10,0,5,5) give 10 > 10 false, so no hit.
		if(x1 < x2 + w2 && x1 + w1 > x2 && y1 < y2 + h2 && y1 + h1 > y2) { return true; }
		else																{ return false; }
	}
	
	// Point/Rect当たり判定
	public static bool HitPointRect(
			float x1,
			float y1,
			float x2,
			float y2,
			float w2,
			float h2
		) {

		// A point is treated as a zero-size rectangle and hits only strictly inside: (5,5) hits
		// (0,0,10,10), but (0,5) and (10,5) do not.
		return HitRectRect(x1, y1, 0, 0, x2, y2, w2, h2);
	}
	public static bool HitPointRect(Vector2 point, Rect rect) {
		return HitRectRect(point.x, point.y, 0, 0, rect.x, rect.y, rect.width, rect.height);
	}

	//Circle/Circle当たり判定
	public static bool HitCircleCirlce(
			float x1,
			float y1,
			float r1,
			float x2,
			float y2,
			float r2
		) {

		// Comparing squared distance with the squared sum of radii avoids a square root, and
		// touching counts: centers (0,0) and (3,4) with radii 1 and 4 give 25 <= 25.
		return (((x2 - x1) * (x2 - x1)) + ((y2 - y1) * (y2 - y1)) <= ((r1 + r2) * (r1 + r2))); 
	}
	
	//--------------------------
	// 引数で指定されたオブジェクトがタップ制限境界線内に
	// 収まるように移動制限する。
	// Arg: 長さはm単位
	//--------------------------
	public static int HitTapScreenOutAdjust(ref Vector3 obPosition, float ofTop, float ofBottom, float ofLeft, float ofRight){
		
		int hitFlag = 0;
		// Each offset is added to its edge as given, so a positive ofLeft moves the left limit
		// right and a positive ofTop moves the top limit up.
		float ofScreenLeft		= screenLeft	+ ofLeft;
		float ofScreenRight		= screenRight	+ ofRight;
		float ofScreenTop		= screenTop		+ ofTop;
		float ofScreenBottom	= tapScreenBottom	+ ofBottom;
		
		if(obPosition.x < ofScreenLeft) {
			obPosition.x	= ofScreenLeft;
			// The flag bits match SCREEN_OUT_FLAG; a position past both the left and top edges
			// returns 0x0001 | 0x0004 = 5.
			hitFlag |= 0x0001;
		}
		if(obPosition.x > ofScreenRight) {
			obPosition.x	= ofScreenRight;
			hitFlag |= 0x0002;
		}
		if(obPosition.z > ofScreenTop) {
			obPosition.z	= ofScreenTop;
			hitFlag |= 0x0004;
		}
		if(obPosition.z < ofScreenBottom) {
			obPosition.z	= tapScreenBottom;		// HACK: (たまに)カメラの移動があるため、参照値がアーケードの時のままになるので決め打ち
			hitFlag |= 0x0008;
		}
		    	
		return hitFlag;
	}

	//--------------------------
	// 引数で指定されたオブジェクトがスクリーン範囲内に
	// 収まるように移動制限する。
	// Arg: 長さはm単位
	//--------------------------
	public static int HitScreenOutAdjust(ref Vector3 obPosition) {

		int hitFlag = 0;

		if(obPosition.x < screenLeft) {
			obPosition.x	= screenLeft;
			hitFlag |= 0x0001;
		}
		if(obPosition.x > screenRight) {
			obPosition.x	= screenRight;
			hitFlag |= 0x0002;
		}
		if(obPosition.z > screenTop) {
			obPosition.z	= screenTop;
			hitFlag |= 0x0004;
		}
		if(obPosition.z < screenBottom) {
			obPosition.z	= screenBottom;
			hitFlag |= 0x0008;
		}

		return hitFlag;
	}

	//--------------------------
	// 引数で指定されたオブジェクトがスクリーン範囲外かを判定する
	// 戻り値： true ... 範囲外
	// 		   false .... 範囲内
	// Arg: obPosition ... ワールド座標上のm座標
	//--------------------------
	public static bool HitScreenOutObject(ref Vector3 obPosition) {
		
		if(obPosition.x < screenLeft)				{ return true; }		
		if(obPosition.x > screenRight)				{ return true; }
		if(obPosition.z > screenTop)				{ return true; }
		// This overload allows 5 extra units below the bottom edge before reporting out; the float
		// overload below does not.
		if(obPosition.z < screenBottom - 5)			{ return true; }
		
		return false;
	}

	//--------------------------
	// 引数で指定された座標がスクリーン範囲外かを判定する
	// 戻り値： true ... 範囲外
	// 		   false .... 範囲内
	// Arg: x, z ... ワールド座標上のm座標
	//--------------------------
	public static bool HitScreenOutObject(float x, float z) {
		
		if(x < screenLeft)							{ return true; }		
		if(x > screenRight)							{ return true; }
		if(z > screenTop)							{ return true; }
		if(z < screenBottom)							{ return true; }
		
		return false;
	}
	
	//--------------------------
	// 引数で指定された座標が攻撃範囲内かを判定する
	// 戻り値： true ... 範囲内
	// 		   false .... 範囲外
	// Arg: x, z ... ワールド座標上のm座標
	//--------------------------
	public static bool HitAttackArea(float x, float z) {
		
		// The lower bound sits a quarter of the screen height above the bottom: with bottom -10
		// and top 10 it is -5, so z from -5 to 10 counts, within the horizontal edges.
		float attack_range = screenBottom + ((screenTop - screenBottom) * 0.25f);
		
		if(x < screenLeft)			{ return false; }		
		if(x > screenRight)			{ return false; }
		if(z > screenTop)			{ return false; }
		if(z < attack_range)			{ return false; }
		
		return true;
	}

	//--------------------------
	// 引数で指定された座標がスクリーン範囲外かを判定する
	// 戻り値： true ... 範囲外
	// 		   false .... 範囲内
	// Arg: x, z ... ワールド座標上のm座標
	//--------------------------
	public static bool HitScreenOutSurplus(float x, float z) {
		
		// The bounds grow by SCREEN_OUT_MARGIN (5) on every side, so a point stays inside until it
		// is more than 5 units beyond an edge.
		float	left	= screenLeft	- SCREEN_OUT_MARGIN;
		float	right	= screenRight	+ SCREEN_OUT_MARGIN;
		float	top		= screenTop		+ SCREEN_OUT_MARGIN;
		float	bottom	= screenBottom	- SCREEN_OUT_MARGIN;
		
		if(x < left) { return true; }
		if(x > right) { return true; }
		if(z > top) { return true; }
		if(z < bottom) { return true; }
		
		return false;		
	}

	//--------------------------
	// 引数で指定されたオブジェクトがスクリーン範囲外かを判定する
	// 戻り値： true ... 範囲外
	// 		   false .... 範囲内
	// Arg: position ... ワールド座標上のm座標
	//--------------------------
	public static bool HitScreenOutSurplus(ref Vector3 position) {

		// Same test as the float overload; the ref parameter is only read.
		float	x = position.x;
		float	z = position.z;
		float	left	= screenLeft	- SCREEN_OUT_MARGIN;
		float	right	= screenRight	+ SCREEN_OUT_MARGIN;
		float	top		= screenTop		+ SCREEN_OUT_MARGIN;
		float	bottom	= screenBottom	- SCREEN_OUT_MARGIN;
		
		if(x < left) { return true; }
		if(x > right) { return true; }
		if(z > top) { return true; }
		if(z < bottom) { return true; }
		
		return false;		
	}
}
