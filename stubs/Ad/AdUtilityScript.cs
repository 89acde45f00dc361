// Stand-in for the ad SDK's utility script: the UI scale of this screen against the 640-pixel-wide layout.
using UnityEngine;

namespace jp.co.lanvivia.gg.ad
{
	public static class AdUtilityScript
	{
		public static float GetScreenScale() { return Screen.width / 640f; }
	}
}
