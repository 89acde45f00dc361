/*
 * Base in-game scene that steps through START, PLAY, CONTINUE and RESULT using playSequence.
 * EachStart spawns the start-sequence object, and PLAY begins once that object is destroyed. A
 * player death spawns the continue object, and play resumes when it is gone. A boss timer below
 * zero after the boss has appeared spawns the escape sequence. Result enters RESULT, and the pause
 * overlay is toggled by input or opened when the app goes to the background.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Play : GalaxyBaseScene
{
    public GameObject playStartPrefab;
    private GameObject playStartObject;
    private GameObject playerObject;    
    public GameObject pausePrefab;
    /// <summary>
    /// Non-null while the pause overlay is shown; the input toggle and the background handler both
    /// test it.
    /// </summary>
    protected GameObject pauseObject = null;
    protected bool pause = false;
    protected MonoBehaviour[] refActiveMonoScript;
    protected int playSequence = 0;

    private enum PLAY_SEQUENCE
    {
        START,
        PLAY,
        RESULT,
        CONTINUE,
        ESCAPE
    };

    protected PlayerController refPlayerController;
    private GameObject continueObject;

    protected override void EachStart() {

        refPlayerController = GameManager.GetPlayerController();

        playStartObject = (GameObject)Instantiate(playStartPrefab);
		
		playSequence = (int)PLAY_SEQUENCE.START;
    }

    protected override void Init()
    {
        MySound.Stop();

        if (Fade.GetAlpha() >= 1)
        {
            Fade.FadeRequest(EnumFade.FADE_IN);
        }
        playerObject = GameObject.Find("Player");

        GameManager.Init(playerObject);
		
		playSequence = (int)PLAY_SEQUENCE.START;

		gameObject.AddComponent<SnsManagerLoader>();
    }

    protected override void UpdatePlay()
    {
		// ESCAPE has no case, so once it is set no step here runs any more.
		switch( playSequence ){
		case (int)PLAY_SEQUENCE.START:
			{
				UpdatePlayStart();
			}
			break;
		case (int)PLAY_SEQUENCE.PLAY:
			{
				UpdatePlayPlay();
			}
			break;
		case (int)PLAY_SEQUENCE.RESULT:
			{
				UpdatePlayResult();
			}
			break;
		case (int)PLAY_SEQUENCE.CONTINUE:
			{
				UpdatePlayContinue();
			}
			break;
		}
    }

    protected override void DrawGUI()
    {
		if( playSequence == (int)PLAY_SEQUENCE.PLAY ||
			playSequence == (int)PLAY_SEQUENCE.CONTINUE ){
			GameManager.DrawGUI();
		}
    }

	/// <summary>
	/// Destroyed Unity objects compare equal to null, so this fires once the start-sequence object
	/// is destroyed.
	/// </summary>
	protected void UpdatePlayStart(){
		if( playStartObject == null ){
			playSequence = (int)PLAY_SEQUENCE.PLAY;
		}
	}
	
	protected void UpdatePlayPlay(){
		if (refPlayerController.InputButtonUpdate( pauseObject == null ? false : true ) == 1)
        {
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
		
		// Escape is checked after death, so if both happen in one frame playSequence ends as
		// ESCAPE while the continue object still exists.
		if( GameManager.IsPlayerDeath() ){
			continueObject = (GameObject)Instantiate(Resources.Load("Continue"));
            playSequence = (int)PLAY_SEQUENCE.CONTINUE;
		}
		
        if (GameManager.IsBossAppearFlag())
        {
            if (GameManager.GetBossTimer() < 0 )
            {
                GameObject escapeObject = (GameObject)Instantiate(Resources.Load("Prefab/BossEscape"));
                Fade.SetFadeColor(0, 0, 0);
                playSequence = (int)PLAY_SEQUENCE.ESCAPE;
            }
        }
	}
	
	protected void UpdatePlayResult(){
	}
    
    protected void UpdatePlayEscape()
    {
    }
	
	protected void UpdatePlayContinue(){
		if( continueObject == null ){
			playSequence = (int)PLAY_SEQUENCE.PLAY;
		}
	}

    /// <summary>
    /// Enters RESULT and passes the outcome flag to a newly loaded Result prefab; UpdatePlayResult
    /// does nothing, so that object drives the result.
    /// </summary>
    protected void Result( bool flag ){
        playSequence = (int)PLAY_SEQUENCE.RESULT;
        GameObject resultObject = (GameObject)Instantiate(Resources.Load("Prefab/Result"));
        Result res = (Result)resultObject.GetComponent("Result");
        res.SetResultFlag(flag);
    }

    /// <summary>
    /// Opens the overlay only for a move to the background during plain play: continue, result,
    /// escape, an open overlay, or a start, boss-appear or boss-explosion object found by its
    /// (Clone) name each cancel it.
    /// </summary>
    protected virtual void OnApplicationPause(bool flag)
    {
        if (!flag)
        {
            return;
        }

        if (playSequence == (int)PLAY_SEQUENCE.CONTINUE)
        {
            return;
        }

        if (playSequence == (int)PLAY_SEQUENCE.RESULT)
        {
            return;
        }

        if (playSequence == (int)PLAY_SEQUENCE.ESCAPE)
        {
            return;
        }

		if (pauseObject != null)
        {
            return;
        }

		if( GameObject.Find("PlayStartSequence(Clone)") != null ){
			return;
		}

		if( GameObject.Find("BossAppearSequence(Clone)") != null ){
			return;
		}

		if( GameObject.Find("EffectBossBakuhatu(Clone)") != null ){
			return;
		}

		ngui_interface.set_pause( true );
		pauseObject = (GameObject)Instantiate(pausePrefab);
    }

    protected virtual void OnApplicationFocus(bool focus)
    {
    }
}
