/*
 * The stage start, on the start prefab the play scene instantiates (Play begins play once it is
 * gone): the start jingle and the stage telop, then the stage music, and it removes itself.
 */
using UnityEngine;

public class PlayStartSequence : MonoBehaviour
{
	void Start()
	{
		MySound.Play( MySound.SOUND_LIST.JINGLE_START, MySound.SOUND_MENU.ONCE );
		ngui_interface.set_telop_stage( GameManager.GetStageNumber() );
	}

	void Update()
	{
		// Play runs the HUD only from PLAY on, so the telop is run here.
		ngui_interface.update();

		if( !ngui_interface.is_telop() )
		{
			MySound.Play( MySound.SOUND_LIST.BGM_01, MySound.SOUND_MENU.LOOP );
			Destroy( gameObject );
		}
	}
}
