/*
 * Startup scene: it loads saved player data and GameManager state behind a fade from black, then
 * requests the title scene on its first update.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logo : GalaxyBaseScene
{
    protected override void Init()
    {
        Fade.RequestFadeInBlack();

		// クラスの初期化
		PlayerData.GetInstance().Init();
		PlayerData.GetInstance().Load();
		GameManager.Load();
    }

    protected override void UpdatePlay()
    {
		StartChangeScene( "title" );
    }

    protected override void DrawGUI()
    {
    }
}
