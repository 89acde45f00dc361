/*
 * Credit scene. It fades in from black and updates the ngui_credit screen each frame. When that
 * screen reports exit, it plays the decide sound and starts the fading change to the title scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Credit : GalaxyBaseScene
{
	
	protected Texture img;
	private IEnumerator LoadWWWTexture()
	{
		WWW www = new WWW ("https://www.google.co.jp/logos/2012/clara_schuman-2012-hp.jpg");
		
		yield return www;
		
		this.img = www.texture;
	}
	
	protected override void Init()
	{
		Fade.RequestFadeInBlack();
		ngui_credit.init();
	}
	
	protected override void UpdatePlay()
	{
		ngui_credit.update();
		if( ngui_credit.exit_result() )
		{
			MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
			StartChangeScene( "title" );
		}
	}
	
	protected override void DrawGUI()
	{
	}
}
