// Stand-in for Unity's UI widgets (UnityEngine.UI of Unity 5.0): Text, Image, Button, Toggle (in a ToggleGroup)
// and InputField (shown in its text component) hold their state; nothing is drawn. A host clicks a button by invoking its onClick.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField]
		Color m_Color = Color.white;

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		[SerializeField]
		string m_Text = "";

		[SerializeField]
		int m_FontSize = 14;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set { m_FontSize = value; }
		}
	}

	public class Image : MaskableGraphic
	{
		[SerializeField]
		Sprite m_Sprite;

		[SerializeField]
		float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = System.Math.Clamp(value, 0f, 1f); }
		}
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField]
		bool m_Interactable = true;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		[SerializeField]
		bool m_IsOn;

		public ToggleEvent onValueChanged { get; } = new ToggleEvent();

		ToggleGroup m_Group;

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				m_Group = value;
				if(value != null) value.toggles.Add(this);
			}
		}

		/// <summary>A change of value is reported to onValueChanged; turning on first turns the group's others off,
		/// and a group's toggle that is on stays on until another is turned on, as in a group that can't be switched
		/// off.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if(m_IsOn == value || (!value && m_Group != null)) return;
				m_IsOn = value;
				if(value && m_Group != null)
				{
					foreach(Toggle other in m_Group.toggles)
					{
						if(other == this || !other.m_IsOn) continue;
						other.m_IsOn = false;
						other.onValueChanged.Invoke(false);
					}
				}
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();
	}

	public class InputField : Selectable
	{
		[SerializeField]
		string m_Text = "";

		public Text textComponent;

		public string text
		{
			get { return m_Text; }
			set
			{
				m_Text = value ?? "";
				if(textComponent != null) textComponent.text = m_Text;
			}
		}
	}

	/// <summary>A mesh effect: no mesh is built here, so ModifyVertices is never called.</summary>
	public abstract class BaseVertexEffect : UIBehaviour
	{
		public abstract void ModifyVertices(List<UIVertex> verts);
	}
}
