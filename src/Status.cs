/*
 * Status screen: ngui_status is updated each frame, and on frames where it reports a return to the
 * title, seq moves from requesting a fade to black to playing the decide sound and loading the
 * title once Fade.IsRun() is true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Status : GalaxyBaseScene
{
	private int menuSelectBefore;

    private const int LEVEL_MAX = 3;

	int seq = 0;

	protected override void Init(){
		if( Fade.GetAlpha() >= 1 ){
			Fade.FadeRequest( EnumFade.FADE_IN );
		}

		seq = 0;
		
		ngui_status.init();
	}

    protected override void UpdatePlay()
    {
		ngui_status.update();
		if(ngui_status.return_title()){
			switch( seq ){
			case 0:
				Fade.RequestFadeOutBlack();		
				seq = 1;
				break;
			case 1:
				if( Fade.IsRun() ){
					MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
					SceneManager.LoadScene("title");
				}
				break;
			}
		}
    }

    protected override void DrawGUI()
    {
    }
}
