/*
 * Counts rendered frames per wall-clock second in static state and draws the latest count with
 * Draw.DrawFont. Update has to be called once per frame; DrawGUI only reads the result.
 */
using UnityEngine;

public class FPS {
	
	private const int	FPS_DATA_MAX		= 60;

	private static int		count;
	private static float	time;
	private static int		fpsId;
	private static float	fpsSum;
	private static int		fpsCount;
	private static int		fpsNum;		// renderに表示する数値

	private static Color	color		= new Color(1, 1, 1, 1);
	private static float[]	fpsData		= new float[FPS_DATA_MAX + 1];



	static public void Update() {

		time	+= Time.deltaTime;
		count++;
		
		// 1秒経ったら
		if(time > 1.0f) {
			
			// 表示
			fpsNum	= count;
			
			// Resetting to 0 drops any time past one second, so each counting window can run
			// slightly long.
			time = 0;
			
			// 表示用
			fpsSum		+= count;
			fpsSum		-= fpsData[(fpsId+1) % (FPS_DATA_MAX+1)];		// ひとつ後ろが一番古いデータ
			
			fpsData[(fpsId++)]	= count;
			
			// fpsが最大を超えたら初期化
			if(fpsId > FPS_DATA_MAX) {
				
				fpsId	= 0;
			}
			
			count = 0;
		}
	}


	static public void DrawGUI(float x, float y) {
		
		// 色の設定
		GUI.color = color;
		
		
		

		
		// Rendering_Fpsだと日本語が入っているのでUI表示できない。
		// なのでFPS用のフォントを作りました。
		string num = "FPS ";
		// Only the last two digits are shown: 123 becomes "23" and 7 becomes "07".
		int tmpFps	 = fpsNum;
		int[] temp = new int[2];
    	for(int i = 0; i < 2; i++) {
    		
    		temp[i]	= tmpFps % 10;
    		tmpFps	/= 10;
		}
		num += temp[1].ToString() + temp[0].ToString();

		Draw.DrawFont(x, y, num);

		
		// 色の設定 ( 元に戻す )
		GUI.color = new Color(1, 1, 1, 1);
	}


	static public void SetColor(Color color) {
		FPS.color = color;
	}

	static public int GetFPS() {
		return fpsNum;
	}
}
