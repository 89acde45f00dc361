/*
 * Static helpers wrap Unity's immediate-mode GUI to draw textures, texture sub-rectangles and
 * labels, and they hold one shared scroll offset. SetScrollLimit and onScroll set up the scroll
 * state, scrollScreen moves and clamps the offset, and AjustDrawPosition subtracts it from
 * coordinates before drawing. The texture-coordinate helpers take v measured from the top of the
 * image and flip it to Unity's bottom-origin space, and DrawFont relies on this through GetFontUV.
 * Draw calls belong inside an OnGUI pass, and styled labels need SetGUISkin called first.
 */
using UnityEngine;
using System;




public class Draw : MonoBehaviour {

	/// <summary>
	/// Static initializers run once when the class initializes, so these keep the size from that
	/// moment; scrollScreen reads the live screen size instead.
	/// </summary>
	public static int SCREEN_WIDTH		= Screen.width;
	public static int SCREEN_HEIGHT		= Screen.height;

	public const int FONT_SIZE			= 24;

	/// <summary>
	/// Stays null until SetGUISkin is called; while it is null, the styled DrawText overloads
	/// refuse to draw.
	/// </summary>
	private static GUISkin customSkin	= null;
	
	public static float numW			= 0;
	public static float numH			= 0;
	
	/// <summary>
	/// Only x and y are read, as the lowest allowed scroll offset; scrollScreen adds the screen
	/// size to get the upper bound.
	/// </summary>
	private static Rect scrollLimit;
	private static bool isScroll;
	private static Vector2 scrollPos;

	private static Texture numTexture;


	
	public static void SetGUISkin(GUISkin skin) {
		customSkin	= skin;
	}
	 	
	public static void SetScreen(float screenW, float screenH) {
			

	}

	public static void	onScroll() 	{ isScroll = true; }
	
	public static void	offScroll() { isScroll = false; }
	
	// setter
	public static void SetScrollLimit(Rect rect) { scrollLimit = rect; }

	/// <summary>
	/// This overload also resets the scroll offset to (0,0), while the Rect overload keeps the
	/// current offset.
	/// </summary>
	public static void SetScrollLimit(float x, float y, float width, float height) {
		scrollPos = new Vector2(0, 0);
		scrollLimit.x = x;
		scrollLimit.y = y;
		scrollLimit.width = width;
		scrollLimit.height = height;
	}

	public static void	SetNumTexture()	{

	}
	
	/****************/
	/*	public function	*/
	/****************/
	
	public static void AjustDrawPosition(ref float x, ref float y, ref float w,  ref float h)  {
		// Removing the scroll offset turns content coordinates into screen coordinates, and width
		// and height pass through unchanged; with offset (0,120), y 300 becomes 180.
		x -= scrollPos.x;
		y -= scrollPos.y;
	}

	public static void AjustDrawPosition(ref Rect rect) {
		float x, y, w, h;
		x = rect.x;
		y = rect.y;
		w = rect.width;
		h = rect.height;
		// Rect properties cannot be passed by ref, so the fields are copied into locals and
		// written back afterward.
		AjustDrawPosition(ref x, ref y, ref w, ref h);
		rect.x = x;
		rect.y = y;
		rect.width = w;
		rect.height = h;
	}

	//-------------
	// 重さ理由で２バージョン
	//-------------
	public static void DrawTexCoords(float x, float y, float w, float h, Texture texture, float ux, float vy, float uw, float vh) {
		// Flips v from top-origin to Unity's bottom-origin texture space: a cell at vy 0.25 with
		// height 0.25 becomes v 0.5.
		vy = 1.0f - vy - vh;
		GUI.DrawTextureWithTexCoords(new Rect(x, y, w, h), texture, new Rect(ux, vy, uw, vh));
		
	}

	public static void DrawTexCoords(float x, float y, float w, float h, Texture texture, Rect texCoords) {
		texCoords.y = 1.0f - texCoords.y - texCoords.height;
		GUI.DrawTextureWithTexCoords(new Rect(x, y, w, h), texture, texCoords);
		
	}

	public static void DrawTexCoords(Rect rect, Texture texture, Rect texCoords) {
		texCoords.y = 1.0f - texCoords.y - texCoords.height;
		GUI.DrawTextureWithTexCoords(rect, texture, texCoords);
	}

	//-------------
	// 重さ理由で２バージョン
	//-------------
	public static void DrawText(float x, float y, float w, float h, String text, String labelStyle) {
		
		// Without the custom skin, the call logs an error and draws nothing.
		if( customSkin == null ){
			Debug.LogError( "GUISkinが設定されていません" );
			return;
		}
		
		// The assignment to GUI.skin outlasts this call, so later unstyled DrawText calls also
		// pick up the custom skin.
		GUI.skin = customSkin;
		GUI.Label(new Rect(x, y, w, h), text, labelStyle);
		
	}

	public static void DrawText(float x, float y, float w, float h, String text) {
		GUI.Label(new Rect(x, y, w, h), text);
	}

	public static void DrawText(Rect rect, String text, String labelStyle) {
		if( customSkin == null ){
			Debug.LogError( "GUISkinが設定されていません" );
			return;
		}
		
		GUI.skin = customSkin;
		GUI.Label(rect, text, labelStyle);
		
	}

	public static void DrawText(Rect rect, String text) {
		GUI.Label(rect, text);
	}

	public static void DrawTexture(float x, float y, float w, float h, Texture texture) {
		GUI.DrawTexture(new Rect(x, y, w, h), texture);
	}

	public static void DrawTexture(Rect rect, Texture texture) {
		GUI.DrawTexture(rect, texture);
	}

	public static void SetColor(float r, float g, float b, float a) { 
		GUI.color = new Color(r, g, b, a);
	}
	
	public static void ClearColor()	{
		GUI.color = new Color(1, 1, 1, 1);
	}
	
	//-------------------
	// 画像カラー付き描画
	//-------------------
	public static void DrawTexColor(float x, float y, float w, float h, Texture texture, float a) {
		// Only alpha is applied, and afterward the color is opaque white rather than whatever was
		// set before the call.
		SetColor(1, 1, 1, a);
		DrawTexture(new Rect(x, y, w, h), texture);
		SetColor(1, 1, 1, 1);
	}
	
	public static void DrawTexColor(Rect rect, Texture texture, float a) {
		SetColor(1, 1, 1, a);
		DrawTexture(rect, texture);
		SetColor(1, 1, 1, 1);
	}

	//-------------------
	// スクリーンスクロール
	//-------------------
	public static void scrollScreen (Vector2 pos) {
		// falseなら
		if(isScroll == false) { return; }
		
		
		
		
		//------------
		// 位置の計算
		//------------
		scrollPos += pos;
		
		// These locals shadow the static fields, so the clamp follows the current resolution.
		float SCREEN_WIDTH  = Screen.width;
		float SCREEN_HEIGHT = Screen.height;
		
		float limitMinX = scrollLimit.x;			// 項目の設置上限下
		float limitMinY = scrollLimit.y;

		// Each axis is clamped to [limit, limit + screen size]; with limit x 0 and screen width
		// 800, a scroll to 950 stops at 800.
		if (scrollPos.x < limitMinX) {
		    scrollPos.x = limitMinX;
		}
		if(scrollPos.x > limitMinX + SCREEN_WIDTH) {
		    scrollPos.x = limitMinX + SCREEN_WIDTH;
		}
		if (scrollPos.y < limitMinY) {
		   scrollPos.y = limitMinY;
		}
		if(scrollPos.y > limitMinY + SCREEN_HEIGHT) {
		    scrollPos.y = limitMinY + SCREEN_HEIGHT;
		}
		

	}
	
	public static void scrollScreen(float x, float y) {
		scrollScreen(new Vector2(x, y));		
	}
	
	public static Vector2 getScrollPoint() {
		return scrollPos; 
	}
		
	//---------------------------------------------
	// クラスパス:Draw.DebugRect
	// アウトプット:なし
	//---------------------------------------------
	public static void DrawDebugRect(Rect rect) {
		float x, y, w, h;
		x = rect.x;
		y = rect.y;
		w = rect.width;
		h = rect.height;
		Debug.Log("x: " + x + " y: " + y + " w: " + w + " h: " + h);
	}

	//---------------------------------------------
	// クラスパス:Draw.DebugRect
	// アウトプット:なし
	//---------------------------------------------
	public static void DrawDebugRect(float x, float y, float w, float h) {
		Debug.Log("x: " + x + " y: " + y + " w: " + w + " h: " + h);
	}
	
	//---------------------------------------------
	// 数字表示関数
	//---------------------------------------------
	public static void DrawNumber(float x, float y, int number) {

	}
	
	public static void DrawNumbers(float x, float y, int number) {

		// The digit count comes from the decimal string; digits are peeled off lowest first and
		// placed from the right, so for 305 the 5 lands at x + 2*numW, the 0 at x + numW and the 3
		// at x.
		int num = number.ToString().Length;
		for(int i=0; i<num; i++) {
			DrawNumber(x + (((num-i)-1)*numW), y, number%10);
			number/=10;
		}
			
	}

	public static void DrawFont(float x, float y, string text) {

		// The font texture is fetched through TextureManager on every call.
		Texture numTexture	= TextureManager.LoadTexture("True/Other/font");
		float size	= 20;
		// The rectangle starts one cell left of x because the loop advances before drawing, so the
		// first 20-pixel glyph lands at x.
		Rect pos = new Rect(x - size, y, size, size);
		
		for (int i = 0; i < text.Length; i++) {
						
			pos.x += size;
			char moji = text[i];
			Draw.DrawTexCoords (pos, numTexture, GetFontUV(moji));
		}
	}

	public static void DrawFont(float x, float y, string text, int number, int length) {

		// startY becomes 10^(length-1), and each pass appends the next digit down with
		// zero-padding: number 7 with length 3 gives "007", and 1234 with length 2 drops the
		// higher digits and gives "34".
		int startY = 1;
		for (int i = 1; i < length; i++) { startY *= 10; }
		for (int i = 0; i < length; i++) {
			text = text + ((number / startY) % 10);
			startY /= 10;
		}
		DrawFont (x, y, text);
	}


	//==========================
	// 引数として受け取った文字の座標情報を返す。
	private static Rect GetFontUV(int moji) {
		
		// The atlas is a grid of 14 columns, each 1/14 wide, and four rows, each a quarter high;
		// fontY selects the column and fontX the row, counted from the top.
		int fontAp		= 14;
		float fontApU	= 0.071428575f;
		float fontLineV	= 0.25f;

		int fontX		= 0;
		// Any character outside the three ranges below maps to row 0, column 11.
		int fontY		= 11; //ピリオド

		if (48 <= moji && moji <= 57) {
			//　numeric character
			fontX	= 0;
			// Digits fill row 0, so '7' (55) goes to column 7.
			fontY	= (moji - 48) % 10;
		}
		else if(65 <= moji && moji <= 90) {
			//　upper case character
			fontX	= 1 + (moji - 65) / fontAp;
			// Letters fill 14 cells per row starting at row 1: 'C' (67) gives row 1, column 2, and
			// 'O' (79) gives row 2, column 0.
			fontY	= (moji - 65) % fontAp;
		}
		else if(97 <= moji && moji <= 122) {
			//　lower case character
			fontX	= 1 + (moji - 97) / fontAp;
			// Lower case maps onto the same cells as upper case, so 'c' draws the same glyph as
			// 'C'.
			fontY	= (moji - 97) % fontAp;
		}



		// Row 1, column 2 yields (2/14, 0.25, 1/14, 0.25), which DrawTexCoords flips to v 0.5.
		return new Rect(fontY * fontApU, fontX * fontLineV, fontApU, fontLineV);
	}
}
