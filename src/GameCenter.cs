/*
 * Downloads one image from the web in a coroutine and shows it full screen; touches are ignored
 * until the texture arrives, and after that a touch returns to the title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GameCenter : BaseScene {
    protected Texture img = null;

    protected override void Init()
    {
        Fade.RequestFadeInBlack();

		string deviceId = SystemInfo.deviceUniqueIdentifier;
		
		// Started by name, so renaming LoadWWWTexture breaks it without a compile error.
		StartCoroutine( "LoadWWWTexture" );
    }

    protected override void UpdatePlay()
    {
		if( img == null ){
			return;
		}

        if (MyInput.GetTouch(1))
        {
            StartChangeScene("title");
        }
    }

    protected override void DrawGUI()
    {
		if( img != null ){
			Draw.DrawTexture( 0, 0, sw, sh, img );
		}
    }
	
	private IEnumerator LoadWWWTexture(){
		WWW www = new WWW("https://www.google.co.jp/logos/2012/clara_schuman-2012-hp.jpg" );        
		yield return www;
		img = www.texture;
	}
}
