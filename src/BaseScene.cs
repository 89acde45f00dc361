/*
 * Scene base class. Awake runs defaultInit and then Init. Each frame, Update steps Fade, MyInput
 * and FPS and then dispatches on sceneState, and OnGUI draws the scene's GUI with the fade drawn
 * after it. Subclasses override the virtual hooks. sceneState moves from START to PLAY once Fade
 * stops running, and StartChangeScene moves it to END, where ChangeScene is retried every frame
 * until the fade-out ends.
 */
using UnityEngine;

public class BaseScene : MonoBehaviour
{
	public GUISkin customSkin;
	
	protected Texture background;
	protected float sw;
	protected float sh;
	
	protected string nextScene;
	
	protected SceneState sceneState;
	
	MyInput input;
	
	//以下はオーバーライドして使う
	protected virtual void Awake()
	{
		// defaultInit runs first so that Fade.Init and the START state are in place before Init
		// issues its FadeRequest.
		defaultInit();
		Init();
	}
	void Start() 
	{
		EachStart();
	}
	
	protected virtual void EachStart()
	{
	}
	
	protected virtual void defaultInit()
	{
		// The frame rate is capped at 60.
		Application.targetFrameRate = 60;
		
		Draw.SetGUISkin(customSkin);
		Draw.SetScreen( Screen.width, Screen.height );
		
		sw = Screen.width;
		sh = Screen.height;
		
		Draw.onScroll();
		
		GameManager.SetNowScene( gameObject );
		sceneState = SceneState.START;
		MyInput.InitInput();
		Draw.SetScreen( Screen.width, Screen.height );
		
		Fade.Init();
		Hit.InitHit();
		MyMath.InitMath();
	}
	
	protected virtual void Init()
	{
		Fade.FadeRequest( EnumFade.FADE_IN );
	}
	
	protected virtual void Update()
	{
		Fade.Update();
		MyInput.Update();
		QuitGame();
		FPS.Update();
		
		switch( sceneState )
		{
		case SceneState.START:
			UpdateStart();
			break;
		case SceneState.PLAY:
			UpdatePlay();
			break;
		case SceneState.END:
			UpdateEnd();
			break;
		}
	}
	
	protected virtual void UpdateStart()
	{
		// Play logic waits until Fade.IsRun turns false, so input during the fade-in is not
		// handled by UpdatePlay.
		if( !Fade.IsRun() ) sceneState = SceneState.PLAY;
	}
	
	protected virtual void UpdatePlay()
	{
		if( MyInput.GetMouseClick( KeyInput.LEFT ) )
		{
		}
	}
	
	protected virtual void UpdateEnd()
	{
		// UpdateEnd runs every frame while in END, and the load happens on the first frame
		// Fade.IsRun is false, so the fade-out plays in full before the scene is replaced.
		ChangeScene( nextScene );
	}
	
	private void OnGUI()
	{
		DrawGUI();
		
		// Fade is drawn after the scene GUI so that it covers it.
		Fade.DrawGUI();
	}
	
	protected virtual void DrawGUI()
	{
		GUI.depth = 0;
	}
	
	//シーンを変えるのを始める
	protected virtual void StartChangeScene( string scene )
	{
		Fade.FadeRequest( EnumFade.FADE_OUT );
		
		nextScene = scene;
		
		// From here on, Update calls UpdateEnd instead of UpdatePlay, so subclass play logic stops
		// while the fade-out runs.
		sceneState = SceneState.END;
	}
	
	//シーンを変える
	protected virtual void ChangeScene( string sceneName )
	{
		if( !Fade.IsRun() )
		{
			// The active scene name is stored before LoadScene replaces it, so GameManager keeps
			// the name of the scene being left.
			GameManager.SetPreSceneName(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			UnityEngine.SceneManagement.SceneManager.LoadScene( sceneName );
		}
	}
	
	//シーンを追加する
	protected void AddScene( string sceneName )
	{
		// Additive mode keeps the current scene loaded alongside the new one.
		UnityEngine.SceneManagement.SceneManager.LoadScene( sceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive );
	}
	
	//シーン名の表示
	protected void DrawSceneName()
	{
		int w = Screen.width;
		int h = Screen.height;
		
		// On a 1280x720 screen the text box starts at (-640, -360) and is 1280x720 in size.
		Draw.DrawText( -w / 2f, -h / 2f, w, h, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name, "Japan" );
	}
	
	//背景を表示
	protected void DrawBackground()
	{
		int w = Screen.width;
		int h = Screen.height;
		
		Draw.DrawTexture( 0, 0, w, h, this.background );
	}
	
	private void QuitGame() 
	{
		// Android
		if(	Application.platform == RuntimePlatform.Android )
		{
			// The game quits only on Android, while Home or Menu is held; other platforms skip
			// this check.
			if( Input.GetKey( KeyCode.Home ) || Input.GetKey( KeyCode.Menu ) )
			{
				Application.Quit();
			}
		}
	}
	
	public SceneState GetSceneState()
	{
		return sceneState;
	}
	
	private void OnApplicationQuit()
	{

	}
}
