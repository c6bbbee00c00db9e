// Stand-in for Unity UI (UnityEngine.UI) and UnityEngine.Events: components that only hold their values (colour,
// material, sprite, fill, text, font size, interactable, toggle/slider value); nothing is laid out, drawn or hit-tested.
// Button.onClick is a working UnityEvent: a host or test presses a button by calling onClick.Invoke().
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public partial class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { if (call != null) listeners.Add(call); }
		public void RemoveListener(UnityAction call) => listeners.Remove(call);
		public void RemoveAllListeners() => listeners.Clear();
		/// <summary>
		/// Always 0 in this stub, which has no listeners set in the Inspector; in Unity it counts
		/// those persistent listeners.
		/// </summary>
		public int GetPersistentEventCount() => 0;

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.UI
{
	public partial class Graphic : Behaviour
	{
		Color m_color = Color.white;

		public virtual Color color { get { return m_color; } set { m_color = value; } }
		public virtual Material material { get; set; }
	}

	public partial class MaskableGraphic : Graphic { }

	public partial class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		float m_fillAmount = 1f;
		Sprite m_overrideSprite;

		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get { return m_overrideSprite != null ? m_overrideSprite : sprite; } set { m_overrideSprite = value; } }
		public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Mathf.Clamp01(value); } }
		public Type type { get; set; }
		public bool preserveAspect { get; set; }
	}

	public partial class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
	}

	public partial class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public partial class Button : Selectable
	{
		public partial class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public partial class Toggle : Selectable
	{
		public bool isOn { get; set; }
	}

	public partial class Slider : Selectable
	{
		float m_value;

		/// <summary>
		/// Changing minValue or maxValue here leaves a value set earlier unclamped, unlike Unity,
		/// whose setters clamp the value again.
		/// </summary>
		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;
		public float value { get { return m_value; } set { m_value = Mathf.Clamp(value, minValue, maxValue); } }
	}
}
