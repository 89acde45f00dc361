/*
 * The pause menu, on the pause prefab the play scene instantiates: it stops the world's time while
 * it is open and does what ngui_interface's pause panes name. Resume closes it, Restart plays the
 * stage again and Title (the event menu in an event) leaves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
	private float timeScale;

	void Awake()
	{
		timeScale = Time.timeScale;
		Time.timeScale = 0;
	}

	// The menu answers once: a scene change stops the HUD, so its last choice would stay.
	void Update()
	{
		if( ngui_interface.press_menu_resume() )
		{
			Destroy( gameObject );
		}
		else if( ngui_interface.press_button_restart() )
		{
			GameManager.SetRestartFlag();
			GameManager.ChangeScene( SceneManager.GetActiveScene().name );
			enabled = false;
		}
		else if( ngui_interface.press_button_title() )
		{
			GameManager.ChangeScene( GameManager.GetEventClass() == null ? "title" : "eventselect" );
			enabled = false;
		}
	}

	void OnDestroy()
	{
		Time.timeScale = timeScale;
	}
}
