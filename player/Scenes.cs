// The Player's scene table: for each scene name the objects the game's code finds by name, with the
// components it gets from them and the inspector fields it reads, and nothing else.
using System;
using System.Collections.Generic;
using UnityEngine;
using static GamePlayer.SceneKit;

namespace GamePlayer
{
	public static partial class Scenes
	{
		public static readonly Dictionary<string, Action> Table = new Dictionary<string, Action>
		{
			{ "logo", Logo },
			{ "title", Title },
		};

		// Each area's file adds its scenes.
		static Scenes()
		{
			AddMenuScenes();
			AddPlayScenes();
			AddEventScenes();
			AddOtherScenes();
		}

		static partial void AddMenuScenes();
		static partial void AddPlayScenes();
		static partial void AddEventScenes();
		static partial void AddOtherScenes();

		public static bool Build(string name)
		{
			Action build;
			if (!Table.TryGetValue(name, out build)) return false;
			build();
			return true;
		}

		/// <summary>The panels and anchors every NGUI screen of the menus may place sprites in.</summary>
		public static readonly string[] MenuAnchors =
		{
			"Anchor:Center:Panel", "Anchor_TL:TopLeft:Panel_TL", "Anchor_TR:TopRight:Panel_TR", "Anchor_BL:BottomLeft:Panel_BL",
			"Anchor_BR:BottomRight:Panel_BR", "Anchor_R:Right:Panel_R", "Anchor_L:Left:Panel_L", "Anchor_TOP:Top:Panel_TOP",
		};

		static void Logo()
		{
			MainCamera();
			Add<global::Logo>(Obj("Logo"));
		}

		static void Title()
		{
			MainCamera();
			NguiTree("UI Root (2D)", "Camera", "GUI", 0, MenuAnchors);
			Add<global::Title>(Obj("Title"));
		}
	}
}
