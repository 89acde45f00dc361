/*
 * Shows a logo screen built with NGUI: init scales the object named "Panel" by screen height,
 * loads the logo atlas prefab and adds one title sprite under that panel. check_button sets a
 * static flag on a left mouse press, and check_result returns that flag.
 */
using UnityEngine;

public class ngui_logo : MonoBehaviour
{
	static GameObject	title_spr;

	static private UIAtlas	m_atlas;
	static private bool	exit_flg;

    private static float SCREEN_SCALE = 1.3f;

    public static void init()
    {
        // Heights above 2047 give 2.0, 1025 to 2047 give 1.3, and 1024 or less give 1; a
        // 1536-pixel screen gets 1.3.
        if (Screen.height > 1024)
        {
            if (Screen.height > 2047)
            {
                SCREEN_SCALE = 2.0f;
            }
            else
            {
                SCREEN_SCALE = 1.3f;
            }
        }
        else
        {
            SCREEN_SCALE = 1;
        }

		Vector3 vec;

		//タイトルスプライトをaddして拡大
		GameObject Panel = GameObject.Find("Panel");
        Panel.transform.localScale = new Vector3(
            SCREEN_SCALE,
            SCREEN_SCALE,
            SCREEN_SCALE);

		//アトラス取得
		GameObject parts = (GameObject)Instantiate( Resources.Load( "material/logo_atlas", typeof(GameObject) ));
		// create_sprite reads m_atlas, so this must run before any sprite is made.
		m_atlas = (UIAtlas)parts.GetComponent("UIAtlas");

  		// 見た目の位置
		vec.x = 0 ;
		vec.y = 0 ;
		vec.z = 0 ;

		//タイトルロゴ
		title_spr = new GameObject();
		create_sprite(title_spr,"title_spr","title",vec, 0);
	    // Each init clears the flag so an earlier click does not carry over.
	    exit_flg = false;
	}



	private static void create_sprite( GameObject obj,string name,string spr_name,Vector3 vec, int depth )
	{
	  obj.name = name;
	  obj.AddComponent<UISprite>();

	  //親を設定
	  obj.transform.parent = GameObject.Find("Panel").transform;
	  obj.layer = LayerMask.NameToLayer("GUI");

	  UISprite sp = (UISprite)obj.GetComponent("UISprite");
	  sp.atlas = m_atlas;
	  sp.spriteName = spr_name;

	  sp.depth = depth;

	  obj.transform.position = new Vector3( 0,0,0 );

	  float height = m_atlas.GetSprite(spr_name).outer.height;
	  float width = m_atlas.GetSprite(spr_name).outer.width;
	  // A 200 by 100 sprite is scaled to 200 by 100 units before the panel scale applies.
	  obj.transform.localScale = new Vector3( width, height, 0 );

	  Vector3 localpos = new Vector3(0,0,0);
	  obj.transform.localPosition = localpos;
	}


	private static void check_button()
	{
		 if( Input.GetMouseButtonDown(0) ){
		 	exit_flg = true;
		 }

	}


	public static bool check_result()
	{
		return exit_flg;
	}


	public static void update()
	{
	}
}
