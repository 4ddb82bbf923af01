// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): what the console
// shows (texts, buttons, input fields, image sprites) and what it clicks and types into.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		/// <summary>The persistent call a prefab sets (a component and its method's name); copied with the prefab, unlike listeners.</summary>
		internal Object persistentTarget;
		internal string persistentMethod;
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> mCalls = new List<UnityAction>();
		public void AddListener(UnityAction call) { mCalls.Add(call); }
		public void RemoveAllListeners() { mCalls.Clear(); }
		public void Invoke()
		{
			if (persistentTarget != null) ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), persistentTarget, persistentMethod))();
			foreach (UnityAction call in mCalls.ToList()) call();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public Material material { get; set; }
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = string.Empty;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
		public void SetNativeSize() { if (sprite != null) ((RectTransform)transform).sizeDelta = sprite.rect.size; }
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		string mText = string.Empty;
		/// <summary>
		/// The limit is only stored in this stub, so longer text is kept whole; Unity's InputField
		/// cuts any text set on it down to characterLimit when that is above zero.
		/// </summary>
		public int characterLimit { get; set; }
		public string text { get { return mText; } set { mText = value ?? string.Empty; } }
	}

	public class Dropdown : Selectable
	{
		public List<string> options { get; } = new List<string>();
		public void AddOptions(List<string> texts) { options.AddRange(texts); }
		public void ClearOptions() { options.Clear(); }
	}

	public class Scrollbar : Selectable
	{
		public float size { get; set; }
	}

	public class CanvasScaler : Behaviour
	{
		/// <summary>
		/// The default here is 1080 by 1920, where Unity's CanvasScaler starts at 800 by 600.
		/// </summary>
		public Vector2 referenceResolution { get; set; } = new Vector2(1080, 1920);
	}

	public class Shadow : Behaviour { }

	public class Outline : Shadow { }

	public class RectOffset
	{
		public int top;
	}

	public class LayoutGroup : Behaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
	}
}
