// Stand-in for the Unity engine's UI (Unity is not on this machine): graphics keep their values
// (text, sprite, color, fill) and draw nothing; pointer events come from the host.
using System;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform
		{
			get
			{
				RectTransform rt = transform as RectTransform;
				return rt ?? gameObject.UseRectTransform();
			}
		}
		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			color = ((Graphic)source).color;
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			base.CopyFrom(source, remap);
			text = ((Text)source).text;
			fontSize = ((Text)source).fontSize;
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			base.CopyFrom(source, remap);
			sprite = ((Image)source).sprite;
			fill = ((Image)source).fill;
		}
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}

namespace UnityEngine
{
	public static class RectTransformUse
	{
		/// Swaps a GameObject's Transform for a RectTransform, as the engine does for UI components.
		internal static RectTransform UseRectTransform(this GameObject go)
		{
			Transform old = go.transform;
			RectTransform rt = new RectTransform();
			rt.gameObject = go;
			rt.localPosition = old.localPosition;
			rt.localRotation = old.localRotation;
			rt.localScale = old.localScale;
			rt.parentTransform = old.parentTransform;
			if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rt;
			foreach (Transform child in old.children) { child.parentTransform = rt; rt.children.Add(child); }
			go.components[0] = rt;
			old.destroyed = true;
			return rt;
		}
	}
}
