// The Player's prefab and asset table: each Resources path the game loads, with the components its callers
// use and the named children they look up. Models, textures, sounds and atlases are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using static GamePlayer.SceneKit;
using Object = UnityEngine.Object;

namespace GamePlayer
{
	public static partial class Assets
	{
		// Each area's file adds its prefabs.
		static Assets()
		{
			AddMenuAssets();
			AddPlayAssets();
			AddWeaponAssets();
			AddBossAssets();
			AddEventAssets();
			AddOtherAssets();
			AddStoreAssets();
			AddFlowAssets();
		}

		static partial void AddMenuAssets();
		static partial void AddPlayAssets();
		static partial void AddWeaponAssets();
		static partial void AddBossAssets();
		static partial void AddEventAssets();
		static partial void AddOtherAssets();
		static partial void AddStoreAssets();
		static partial void AddFlowAssets();

		public static readonly Dictionary<string, Func<Object>> Table = new Dictionary<string, Func<Object>>
		{
			{ "Prefab/Other/Sound", Sound },
			{ "Prefab/Other/GameManagerCenterAndroid", () => { GameObject go = Obj("GameManagerCenterAndroid"); Add<GameCenterManagerAndroid>(go); return go; } },
			{ "Prefab/Manager/FacebookManager_Prefab", () => Obj("FacebookManager") },
			{ "Prefab/Manager/TwitterAndroidManager_Prefab", () => Obj("TwitterAndroidManager") },
			{ "FadePrefab", () => { GameObject go = Obj("FadePrefab"); Add<FadePrefab>(go); return go; } },
			{ "material/title_atlas", () => Atlas("title_atlas", 200, 60) },
		};

		/// <summary>Resources.Load: the table, else a blank placeholder whose type the path tells (null type).</summary>
		public static Object Load(string path, Type type)
		{
			Func<Object> make;
			if (Table.TryGetValue(path, out make)) return make();
			if (type != null) return null;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (IsMaterial(path)) return Asset<Material>(name);
			if (path.StartsWith("True/") || path == "Fade") return Asset<Texture2D>(name);
			return Obj(name);
		}

		static bool IsMaterial(string path)
		{
			return path.Contains("/Materials/") || path.StartsWith("material/") || path == "True/Back/Skyboxes/back" ||
				(path.StartsWith("True/Other/boss_st") && path.Length == "True/Other/boss_st1".Length);
		}

		/// <summary>An atlas whose sprites all have one blank size.</summary>
		public static GameObject Atlas(string name, float width, float height)
		{
			GameObject go = Obj(name);
			UIAtlas atlas = Add<UIAtlas>(go);
			atlas.spriteSize = new Vector2(width, height);
			atlas.spriteMaterial = Asset<Material>(name.Replace("_atlas", "_mat"));
			return go;
		}

		static GameObject Sound()
		{
			GameObject go = Obj("Sound");
			Add<AudioSource>(go);
			MySound sound = Add<MySound>(go);
			AudioClip[] clips = new AudioClip[(int)MySound.SOUND_LIST.MAX];
			for (int i = 1; i < clips.Length; i++) clips[i] = Asset<AudioClip>(((MySound.SOUND_LIST)i).ToString());
			sound.sounds = clips;
			return go;
		}
	}
}
