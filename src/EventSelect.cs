/*
 * Event picking scene: each frame it updates ngui_events, then either returns to the title with
 * the decide sound, or stores the chosen event number and level in GameManager and loads the event
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventSelect : GalaxyBaseScene
{
    protected override void Init()
    {
        if (Fade.GetAlpha() >= 1)
        {
            Fade.FadeRequest(EnumFade.FADE_IN);
        }

        ngui_events.init ();
	}

    protected override void UpdatePlay()
    {
		ngui_events.update();
		
		if(ngui_events.return_title()){
			MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
			StartChangeScene("title");
		}
		else if(ngui_events.select_event()){
			int tmpEventNo = ngui_events.get_event_no();
			GameManager.SetEvent( tmpEventNo );
            GameManager.SetGameLevel(ngui_events.get_level());
			StartChangeScene("event");
		}
    }

    protected override void DrawGUI()
    {
    }
}
