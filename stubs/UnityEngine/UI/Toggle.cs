// Stand-in for Unity's UnityEngine.UI.Toggle and ToggleGroup. Setting isOn to a new value raises
// onValueChanged; in a group, a toggle turned on turns the others off (each raising its own event),
// and without allowSwitchOff the last toggle on stays on. A click flips an active, interactable toggle.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();

		bool m_IsOn;
		ToggleGroup m_Group;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				if (m_Group != null && IsActive())
				{
					if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
					{
						m_IsOn = true;
						m_Group.NotifyToggleOn(this);
					}
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null)
					m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null)
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn && IsActive())
						m_Group.NotifyToggleOn(this);
				}
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable())
				return;
			isOn = !isOn;
		}
	}

	public class ToggleGroup : MonoBehaviour
	{
		public bool allowSwitchOff;

		readonly List<Toggle> m_Toggles = new List<Toggle>();

		public void RegisterToggle(Toggle toggle)
		{
			if (!m_Toggles.Contains(toggle))
				m_Toggles.Add(toggle);
		}

		public void UnregisterToggle(Toggle toggle)
		{
			m_Toggles.Remove(toggle);
		}

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (var t in m_Toggles.ToArray())
			{
				if (t == toggle)
					continue;
				t.isOn = false;
			}
		}

		public bool AnyTogglesOn()
		{
			foreach (var t in m_Toggles)
				if (t.isOn)
					return true;
			return false;
		}
	}
}
