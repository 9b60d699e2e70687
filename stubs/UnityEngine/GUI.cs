// Stand-in of the engine's GUITexture and GUIText: screen-space pictures and texts whose rects are
// screen pixels (origin lower left). Nothing is drawn; the host prints them.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class GUIElement : Behaviour
	{
		public bool HitTest(Vector3 screenPosition) { return HitTest(screenPosition, null); }
		public virtual bool HitTest(Vector3 screenPosition, Camera cam) { return false; }
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public override bool HitTest(Vector3 p, Camera cam) { return enabled && gameObject.active && pixelInset.Contains(p); }
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			base.CopyFrom(src, map);
			GUITexture o = (GUITexture)src;
			texture = o.texture; pixelInset = o.pixelInset; color = o.color;
		}
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public Font font;
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map)
		{
			base.CopyFrom(src, map);
			GUIText o = (GUIText)src;
			text = o.text; anchor = o.anchor; alignment = o.alignment; pixelOffset = o.pixelOffset; font = o.font;
		}
	}
}
