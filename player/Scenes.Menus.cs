// The menu scenes the title leads to: each an NGUI screen built by its ngui_* class, with the panels, anchors
// and cameras it finds by name. A scrolling list has its own tree (ScrollCamera / ScrollPanel) standing on the
// main one, as both UI roots stand at the origin in Unity, so a hit test through either camera finds it.
using UnityEngine;
using static GamePlayer.SceneKit;

namespace GamePlayer
{
	public static partial class Scenes
	{
		const string ScrollAnchor = "Anchor_Scroll:Center:ScrollPanel";

		static partial void AddMenuScenes()
		{
			Table["status"] = () => Menu<global::Status>("Status", ScrollAnchor);
			Table["config"] = () => { Menu<global::Config>("Config"); ScrollTree(); };
			Table["tutorial"] = () => Menu<global::Tutorial>("Tutorial");
			Table["credit"] = () => Menu<global::Credit>("Credit", ScrollAnchor);
			Table["eventselect"] = () => { Menu<global::EventSelect>("EventSelect"); ScrollTree(); };
			Table["equip"] = Equip;
		}

		/// <summary>A menu screen: the world camera, the UI tree with every menu panel (and more), the scene object.</summary>
		static void Menu<T>(string name, params string[] moreAnchors) where T : Component
		{
			MainCamera();
			string[] anchors = new string[MenuAnchors.Length + moreAnchors.Length];
			MenuAnchors.CopyTo(anchors, 0);
			moreAnchors.CopyTo(anchors, MenuAnchors.Length);
			NguiTree("UI Root (2D)", "Camera", "GUI", 0, anchors);
			Add<T>(Obj(name));
		}

		/// <summary>The scrolling list's tree: Scroll_UI / ScrollCamera / Anchor_Scroll / ScrollPanel.</summary>
		public static void ScrollTree()
		{
			NguiTree("Scroll_UI", "ScrollCamera", "SCROLL_GUI", 0, ScrollAnchor);
		}

		/// <summary>The equipment screen's trees: EquipUI / EquipCamera with EquipPanel and the side panels, and the list.</summary>
		public static void EquipTrees()
		{
			NguiTree("EquipUI", "EquipCamera", "GUI", 0, "Anchor:Center:EquipPanel", "Anchor_TL:TopLeft:Panel_TL",
				"Anchor_TR:TopRight:Panel_TR", "Anchor_R:Right:Panel_R");
			ScrollTree();
		}

		static void Equip()
		{
			MainCamera();
			EquipTrees();
			// The mothership model; child 1 is the blue ship that flies out.
			GameObject ship = Obj("equip_mothership_01");
			Obj("body", ship);
			Obj("blue_ship", ship);
			Add<Light>(Obj("Directional light"));
			RenderSettings.skybox = Asset<Material>("galaxy_skybox");
			Add<global::Equip>(Obj("Equip"));
		}
	}
}
