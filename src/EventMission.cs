/*
 * Runs one event stage as a READY, PLAY, CLEAR, FAILED sequence kept in state, reusing Play's
 * scene setup but replacing its per-frame flow. READY waits for the intro telop to end before it
 * enables the event enemy generator. PLAY drives GameManager and the event object until that
 * object reports clear or game over. The result steps show a telop and then hand off to the event
 * selection scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventMission : Play {

	/// <summary>
	/// Event logic supplied by GameManager; its Init runs once here, and its Update, IsClear and
	/// IsGameOver are polled every play frame.
	/// </summary>
	private EventBase eventClass;
    private int state = 0;
    /// <summary>
    /// Sub-step within CLEAR or FAILED: 0 shows the result telop, 1 waits for the telop to finish
    /// and requests the scene change, and 2 or more does nothing, so the change is requested only
    /// once.
    /// </summary>
    private int resultState = 0;
    private GameObject enemyGenerator;

    private enum SEQUENCE {
        READY,
        PLAY,
        CLEAR,
        FAILED
    };
	protected override void Init () {
		base.Init();
		state = (int)SEQUENCE.READY;
        enemyGenerator = GameObject.Find("EventEnemyGenerator");
        // Stays disabled until the READY telop has finished, so no enemies spawn during the intro.
        enemyGenerator.SetActiveRecursively(false);

		eventClass = GameManager.GetEventClass();
		eventClass.Init();

		MySound.Play(MySound.SOUND_LIST.BGM_01, MySound.SOUND_MENU.LOOP);

        Score.Init();
	}

    /// <summary>
    /// Replaces Play.EachStart, so no start-sequence prefab is created; the READY telop takes its
    /// place.
    /// </summary>
    protected override void EachStart() {

        refPlayerController = GameManager.GetPlayerController();
        ngui_interface.set_telop(ngui_interface.TELOP.READY);
    }

    protected override void UpdatePlay() {

        ngui_interface.update();
        
        switch (state) {
        case (int)SEQUENCE.READY:
            {
                if( !ngui_interface.is_telop() ){
                    enemyGenerator.SetActiveRecursively(true);
                    state = (int)SEQUENCE.PLAY;
                }

            }
            break;
        case (int)SEQUENCE.PLAY:
            {
                // A return of 1 toggles the pause overlay: it is created when absent and destroyed
                // when present.
                if ( refPlayerController.InputButtonUpdate( pauseObject == null ? false : true ) == 1 ){
                    if (pauseObject == null)
                    {
                        pauseObject = (GameObject)Instantiate(pausePrefab);
                    }
                    else
                    {
                        Destroy(pauseObject);
                    }
                }

                GameManager.Update();
                eventClass.Update();

                // Clear is tested first, so a frame where both clear and game over hold ends as a
                // clear.
                if( eventClass.IsClear() ){
                    state = (int)SEQUENCE.CLEAR;
                    if( enemyGenerator != null ){
                        enemyGenerator.SetActiveRecursively(false);
                    }

                    refPlayerController.StopAttack();
                    refPlayerController.InitParamAttack();
                }
                else if( eventClass.IsGameOver() ){
                    state = (int)SEQUENCE.FAILED;
                    if( enemyGenerator != null ){
                        enemyGenerator.SetActiveRecursively(false);
                    }

                    refPlayerController.StopAttack();
                    refPlayerController.InitParamAttack();
                }
            }
            break;
        case (int)SEQUENCE.CLEAR:
            {
                ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_ALL, false );
                refPlayerController.ResetRoll();

                if( resultState == 0 ){
                    ngui_interface.set_telop( ngui_interface.TELOP.SUCCEEDED );
                    resultState++;
                }
                else if( resultState == 1 ){
                    if( !ngui_interface.is_telop() ){
                        Fade.SetFadeColor(0,0,0);
                        StartChangeScene("eventselect");

                        // Only a clear sets the clear bit; the failed branch below changes scene
                        // without it.
                        ngui_events.set_clear_bit();

                        resultState++;
                    }
                }
            }
            break;
        case (int)SEQUENCE.FAILED:
            {
                ngui_interface.infomation_disp( ngui_interface.DISP_MODE.INFO_ALL, false );
                refPlayerController.ResetRoll();

                if( resultState == 0 ){
                    ngui_interface.set_telop( ngui_interface.TELOP.FAILED );
                    resultState++;
                }
                else if( resultState == 1 ){
                    if( !ngui_interface.is_telop() ){
                        Fade.SetFadeColor(0,0,0);
                        StartChangeScene("eventselect");

                        resultState++;
                    }
                }
            }
            break;
        }
    }

    protected override void DrawGUI()
    {
        if (state == (int)SEQUENCE.PLAY)
        {
           GameManager.DrawGUI();
        }
    }

    /// <summary>
    /// Loads only while no fade is running; the score is cleared and the current scene name is
    /// stored before the load.
    /// </summary>
    protected override void ChangeScene(string sceneName)
    {
        if (!Fade.IsRun())
        {
            Score.Init();
            MySound.Stop();
            GameManager.SetPreSceneName(SceneManager.GetActiveScene().name);
            SceneManager.LoadScene(sceneName);
        }
    }

    /// <summary>
    /// Opens the pause overlay when the app goes to the background during READY or PLAY; a resume
    /// (flag false), either result step or an already open overlay returns early.
    /// </summary>
    protected override void OnApplicationPause(bool flag)
    {
        if (!flag)
        {
            return;
        }

        // リザルトは記録する必要がないのでストップ
        if (state == (int)SEQUENCE.CLEAR)
        {
            return;
        }

        if (state == (int)SEQUENCE.FAILED)
        {
            return;
        }

		if (pauseObject != null)
        {
            return;
        }

		ngui_interface.set_pause( true );
		pauseObject = (GameObject)Instantiate(pausePrefab);
    }
}
