/*
 * Tutorial scene: it fades in from black and updates ngui_tutorial each frame, and when
 * ngui_tutorial reports exit it plays the decide sound and loads the title directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : GalaxyBaseScene
{
	protected override void Init(){
		Fade.RequestFadeInBlack();
		ngui_tutorial.init();
	}

    protected override void UpdatePlay()
    {
		ngui_tutorial.update();
		
		if(ngui_tutorial.exit_result()){
			MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
			SceneManager.LoadScene("title");
		}
    }

    protected override void DrawGUI()
    {
    }
}
