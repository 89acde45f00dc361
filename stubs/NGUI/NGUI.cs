// Stand-in for the NGUI 2.x widgets the game builds its screens from (UIWidget, UISprite, UIPanel, UIAnchor, UICamera,
// UIAtlas) and the UIRoot scaling helper NGUIUtilScalableUIRoot. Nothing is drawn: the atlases are blank, every
// sprite of an atlas has the one size the Player's table gives it, and the Player prints the visible sprites.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth { get; set; }
	public float alpha { get; set; } = 1;
	public Color color = Color.white;

	/// <summary>1 while the widget lies inside its panel's clip range (or the panel doesn't clip), else 0.</summary>
	public int visibleFlag
	{
		get { return IsVisible() ? 1 : 0; }
		set { }
	}

	public UIPanel panel
	{
		get
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null) return p;
			}
			return null;
		}
	}

	bool IsVisible()
	{
		UIPanel p = panel;
		if (p == null) return true;
		Vector4 clip = p.clipRange;
		Vector3 local = p.transform.InverseTransformPoint(transform.position);
		if (clip.z > 0 && System.Math.Abs(local.x - clip.x) > clip.z / 2) return false;
		if (clip.w > 0 && System.Math.Abs(local.y - clip.y) > clip.w / 2) return false;
		return true;
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas { get; set; }
	public string spriteName { get; set; }
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange { get; set; }
}

/// <summary>Keeps its object at a side of the UI camera's view, shifted by relativeOffset (a share of the screen).</summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset;

	void Update()
	{
		if (uiCamera == null) return;
		float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0 : side == Side.Top || side == Side.Bottom || side == Side.Center ? 0.5f : 1;
		float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0 : side == Side.Left || side == Side.Right || side == Side.Center ? 0.5f : 1;
		Vector3 p = uiCamera.ViewportToWorldPoint(new Vector3(x + relativeOffset.x, y + relativeOffset.y, 0));
		p.z = transform.position.z;
		transform.position = p;
	}
}

public class UIAtlas : MonoBehaviour
{
	/// <summary>The blank size of every sprite of this atlas, in pixels (set in the Player's table).</summary>
	public Vector2 spriteSize = new Vector2(100, 50);

	public class Sprite
	{
		public string name;
		public Rect outer;
	}

	public Material spriteMaterial { get; set; }

	public Sprite GetSprite(string name)
	{
		Sprite s = new Sprite();
		s.name = name;
		s.outer = new Rect(0, 0, spriteSize.x, spriteSize.y);
		return s;
	}
}

public class NGUIUtilScalableUIRoot : MonoBehaviour { }

/// <summary>NGUI's event script, which a scene puts on each UI camera; the game only stops and restarts it with the rest.</summary>
public class UICamera : MonoBehaviour { }
