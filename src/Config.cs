/*
 * Config scene. Each frame it updates the ngui_config menu, and once the menu asks to return it
 * starts a black fade-out and loads the title scene, stepping through the seq counter.
 */
using UnityEngine;

public class Config : GalaxyBaseScene
{
	
	protected override void Init()
	{
		Fade.RequestFadeInBlack();
		ngui_config.init();
		seq = 0;
	}
	
	protected override void UpdatePlay()
	{
		ngui_config.update();

		if( ngui_config.return_title() ) 
		{
			switch( seq ) 
			{
			case 0:
				Fade.RequestFadeOutBlack();
				seq = 1;
				break;
				
			case 1:
				if( Fade.IsRun() ) 
				{
	                MySound.Play(MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
					UnityEngine.SceneManagement.SceneManager.LoadScene( "title" );
				}
				break;
			}
		}
	}
	
	protected override void DrawGUI()
	{
	}
	
		
		/// <summary>
		/// seq is static, so it survives scene loads; Init resets it to 0 on entry.
		/// </summary>
		private static int seq = 0;
}
