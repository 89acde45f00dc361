/*
 * Caches textures loaded from Resources by name. Each name is loaded and instantiated once, and
 * later calls return that same copy until Init clears the cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextureManager:MonoBehaviour {
	static private Dictionary<string,Texture> hashTexture=new Dictionary<string,Texture>();
	
	public static void Init()
	{
		hashTexture.Clear();
	}
	
	public static Texture LoadTexture(string name)
	{
		if(hashTexture.ContainsKey(name)){
			return hashTexture[name];
		}
		Texture result= (Texture)Instantiate(Resources.Load(name));

		hashTexture[name]=result;
		return result;
	}
	
	//---------------------------------------------
	//	ボタン用テクスチャロード
	//---------------------------------------------
	public static Texture LoadButtonTexture( int bango )
	{
		string name = "Button";
				
		// Example: bango 7 gives "Button07" and 12 gives "Button12"; from 100 up bango / 10 has
		// more digits, so 123 gives "Button123".
		return LoadTexture( name + bango / 10 + bango % 10 );
	}
}
