/*
 * Base for the game's scenes: it creates the sound object only when none named Sound(Clone)
 * exists, and OnGUI draws the scene GUI before the fade so the fade lies on top.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GalaxyBaseScene : BaseScene {
	
	protected override void defaultInit(){
		base.defaultInit();

        if (GameObject.Find("Sound(Clone)") == null)
        {
            Instantiate((GameObject)Resources.Load("Prefab/Other/Sound"));
        }

        if (GameCenterManagerAndroid.GetInstance() == null)
        {
        }
	}

	protected override void Update(){
		base.Update();
	}

	void OnGUI(){
		DrawGUI();
		Fade.DrawGUI();
	}

	protected override void StartChangeScene(string scene){
		base.StartChangeScene( scene );
	}
}
