// The Player's settings, as a Unity project holds them: screen size, system language, layer names and
// numbers, and the layer pairs that don't touch (GUI layers touch nothing; the invulnerable "Water" layer
// doesn't touch enemies and their bullets; bullets, on Default, pass each other; the ships and the player's
// attacks on the Player layer don't touch each other).
using System.Collections.Generic;
using UnityEngine;

namespace GamePlayer
{
	public static class Settings
	{
		public const int ScreenWidth = 640;
		public const int ScreenHeight = 960;

		public static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "GUI", 8 }, { "SCROLL_GUI", 9 }, { "Player", 10 }, { "Enemy", 11 }, { "Item", 12 },
		};

		public static void Apply()
		{
			Screen.width = ScreenWidth;
			Screen.height = ScreenHeight;
			Application.systemLanguage = SystemLanguage.English;
			LayerMask.Layers.Clear();
			foreach (KeyValuePair<string, int> kv in Layers) LayerMask.Layers[kv.Key] = kv.Value;
			for (int layer = 0; layer < 32; layer++)
			{
				Physics.IgnoreLayerCollision(Layers["GUI"], layer);
				Physics.IgnoreLayerCollision(Layers["SCROLL_GUI"], layer);
			}
			Physics.IgnoreLayerCollision(Layers["Water"], Layers["Enemy"]);
			Physics.IgnoreLayerCollision(Layers["Water"], Layers["Default"]);
			Physics.IgnoreLayerCollision(Layers["Default"], Layers["Default"]);
			Physics.IgnoreLayerCollision(Layers["Player"], Layers["Player"]);
			Physics.IgnoreLayerCollision(Layers["Player"], Layers["Water"]);
		}
	}
}
