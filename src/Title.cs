/*
 * Title menu: it sets up the fade, the social managers and ngui_title, then each frame waits for a
 * menu choice and turns its index into a scene change or an external action.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Title : GalaxyBaseScene
{
	enum TITLE_MENU{
		TAP_TO_START = 0,
		
		STATUS = 1,
		ANOTHER_MODE = 2,
		GAME_CENTER = 3,
		CONFIG = 4,
		TUTORIAL = 5,
		GAMES = 6,
		MAX
	};
	
	private MyButton[] menuButtons;
	private int menuSelectBefore;
	
	protected Texture menuTexture;
	protected Rect[] menuTexCoords;

    protected override void Init()
    {
        Fade.RequestFadeInBlack();

		gameObject.AddComponent<SnsManagerLoader>();
		
		string tmp = SystemInfo.deviceUniqueIdentifier;
		
		Debug.Log( "id: " + tmp );

		ngui_title.init();

        GameManager.TitleInit();
    }

    protected override void UpdatePlay()
    {
		// Indexed by ngui_title.title_select(); index 3, for example, loads eventselect. Indexes
		// 5, 6 and 8 never load their listed scenes.
		string[] menu = { "equip", "status", "config", "eventselect", "tutorial", "gamecenter", "lanvivia_site", "credit", "privacy_policy" };

		ngui_title.update();
		
		if( ngui_title.exit_result() ){
			int menu_num = ngui_title.title_select();
			MySound.Play( MySound.SOUND_LIST.SE_DECIDE, MySound.SOUND_MENU.ONCE );
			// Index 5 shows the leaderboard with the saved total score, and 6 and 8 open external
			// web pages; each of these resets the menu result so the title keeps responding.
			if( menu_num != 5 && menu_num != 6 && menu_num != 8){
				StartChangeScene( menu[ menu_num ] );
		    }else{
				if( menu_num == 6 ){
					string url = "http://catalog.studio.example/";
					Application.OpenURL(url);
					ngui_title.reset_result();
				}else if( menu_num == 8 ){
					string url = "http://www.studio.example/pp/";
					Application.OpenURL(url);
					ngui_title.reset_result();
				}else{
					GameCenterManagerAndroid tmp_object;
					tmp_object = GameCenterManagerAndroid.GetInstance ();
				 	tmp_object.ShowLeaderBoard(PlayerData.GetInstance().Get( (int)PlayerData.DATA_KEY.HI_SCORE ) );
					ngui_title.reset_result();
				}
			}
		}
    }

    protected override void DrawGUI()
    {
    }
}
