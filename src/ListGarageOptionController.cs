/*
 * An option row that steps through a fixed list of values. Awake picks the IGarageItem list.
 * SetValue then SetDefaultValue load a value and find its index in that list, and Left/Right move
 * the index, updating the shown text and the true value that GetValue returns. Update hides the
 * arrow at whichever end the index reaches.
 */
using System.Collections.Generic;
using DORNEMEX;
using TMPro;
using UnityEngine;

public class ListGarageOptionController : AFloatGarageOptionController
{
	/// <summary>
	/// Value stored by SetValue; SetDefaultValue copies it into the current value.
	/// </summary>
	[HideInInspector] public float defaultValue;

	[System.Serializable]
	public class OverrideGarageList
	{
		public LeagueType league;
		public ScriptableObject list_to_import;
	}

	[SerializeField] private ScriptableObject list_to_import;
	[SerializeField] private IGarageItem m_list_object;
	[SerializeField] private GarageOptionListController.SetupElement m_setup_element;
	[SerializeField] private List<OverrideGarageList> m_override_garage_list = new List<OverrideGarageList>();

	/// <summary>
	/// Position in the list object; it stays -1 until SetDefaultValue runs.
	/// </summary>
	private int m_idx = -1;

	public GarageOptionListController.SetupElement GetSetupElementType()
	{
		return m_setup_element;
	}

	/// <summary>
	/// Takes the serialized list, then a per-league override for the race's league if one is set;
	/// when several overrides match, the last one wins.
	/// </summary>
	private void Awake()
	{
		m_list_object = (IGarageItem)list_to_import;
		LeagueType league = DORNEMEXOptionsHub.GetGlobal().GetLeague();

		for (int i = 0; i < m_override_garage_list.Count; i++)
		{
			if (m_override_garage_list[i] != null && m_override_garage_list[i].league == league && m_override_garage_list[i].list_to_import != null)
			{
				m_list_object = (IGarageItem)m_override_garage_list[i].list_to_import;
			}
		}
	}

	public void SetValue(float value, bool is_selectable)
	{
		defaultValue = value;
		m_selectable = is_selectable;
	}

	public override float GetValue()
	{
		return m_current_value;
	}

	public override void SetDefaultValue()
	{
		m_current_value = defaultValue;
		m_idx = m_list_object.FindIdxFromTrueValue(m_current_value);
		m_option_field.text = m_list_object.GetDisplayValue(m_idx);
		m_option_title.text = m_title;
		if (!m_selectable)
		{
			// A row that cannot be selected still holds the loaded value but shows a placeholder
			// instead.
			m_option_field.text = "- - -";
		}
	}

	private void Update()
	{
		// Index 0 hides the left arrow and the last index hides the right one; only middle indices
		// show both arrows again.
		if (m_idx == 0)
		{
			if (m_leftArrow.activeSelf)
				m_leftArrow.SetActive(false);
		}
		else if (m_idx == m_list_object.Count() - 1)
		{
			if (m_rightArrow.activeSelf)
				m_rightArrow.SetActive(false);
		}
		else
		{
			if (!m_leftArrow.activeSelf)
				m_leftArrow.SetActive(true);
			if (!m_rightArrow.activeSelf)
				m_rightArrow.SetActive(true);
		}
	}
	
	public override void Left()
	{
		// Steps only while the animator is in its Idle state, so a press during a slide animation
		// plays Bonk instead of moving.
		if (m_idx > 0 && m_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
		{
			Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Select);
			m_animator.SetTrigger("left");
			m_idx--;
			m_option_field.text = m_list_object.GetDisplayValue(m_idx);
			m_current_value = m_list_object.GetTrueValue(m_idx);
		}
		else
		{
			Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Bonk);
		}
	}

	public override void Right()
	{
		if (m_idx < m_list_object.Count() - 1 && m_animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
		{
			Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Select);
			m_animator.SetTrigger("right");
			m_idx++;
			m_option_field.text = m_list_object.GetDisplayValue(m_idx);
			m_current_value = m_list_object.GetTrueValue(m_idx);
		}
		else
		{
			Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Bonk);
		}
	}
}
