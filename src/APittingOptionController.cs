/*
 * Base for a menu option that cycles a value of type T with Left and Right and draws itself as
 * selected or deselected. The selection methods take fonts and colors from the
 * DORNEMEXFontProvider singleton, which must exist when they are called. They restyle the title,
 * the value field and any extra texts together. m_current_value is written by subclasses in
 * SetDefaultValue, Left and Right, and GetValue returns it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class APittingOptionController<T> : MonoBehaviour, IPittingOptionController
{
	#pragma warning disable 649
	/// <summary>
	/// The title and field are dereferenced without null checks in SetSelected and SetDeselected,
	/// so both must be assigned in the inspector.
	/// </summary>
	[SerializeField] protected TMPro.TextMeshProUGUI m_option_title;
	[SerializeField] protected TMPro.TextMeshProUGUI m_option_field;
	[SerializeField] protected Image m_background;
	[SerializeField] protected Animator m_animator;
	/// <summary>
	/// Extra labels restyled along with the option; the array and any of its entries may be null
	/// and are then skipped.
	/// </summary>
	[SerializeField] protected TMPro.TextMeshProUGUI[] m_other_text;
	/// <summary>
	/// Set in the inspector or through SetTitle; subclasses copy it into m_option_title, so
	/// SetTitle changes nothing on screen by itself.
	/// </summary>
	[SerializeField] protected string m_title;
	/// <summary>
	/// Left and right arrow objects; subclasses toggle them to show which directions can still
	/// change the value.
	/// </summary>
	[SerializeField] protected GameObject m_leftArrow, m_rightArrow;
	#pragma warning restore 649

	protected T m_current_value;

	public abstract void SetDefaultValue();
	public abstract void Left();
	public abstract void Right();

	/// <summary>
	/// Selected texts get the bold font and regular black, deselected ones the regular font and
	/// light grey, matching what SetSelected and SetDeselected apply to the title and field.
	/// </summary>
	void set_other_text_selected(bool selected)
	{
		if(m_other_text != null)
		{
			for (int i = 0; i < m_other_text.Length; ++i)
			{
				var text = m_other_text[i];

				if(text != null)
				{
					if(selected)
					{
						text.font = DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.tmpro_boldFont;
						text.color = DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.regularBlackColor;
					}
					else
					{
						text.font = DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.tmpro_regularFont;
						text.color = DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.lightGreyColor;
					}
				}
			}
		}
	}

	public void SetSelected()
	{
		m_option_field.font = DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.tmpro_boldFont;
		m_option_title.font = DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.tmpro_boldFont;
		m_option_field.color = DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.regularBlackColor;
		m_option_title.color = DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.regularBlackColor;

		set_other_text_selected(true);
	}

	public void SetDeselected()
	{
		m_option_field.font = DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.tmpro_regularFont;
		m_option_title.font = DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.tmpro_regularFont;
		m_option_field.color = DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.lightGreyColor;
		m_option_title.color = DORNEMEX.Types.BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.lightGreyColor;

		set_other_text_selected(false);
	}

	public void SetTitle(string t)
	{
		m_title = t;
	}

	/// <summary>
	/// Returns the value as T; the garage subclass declares a float GetValue that hides this one
	/// when called through its own type.
	/// </summary>
	public T GetValue()
	{
		return m_current_value;
	}
}

public abstract class AIntPittingOptionController : APittingOptionController<int>
{
}

public abstract class AFloatPittingOptionController : APittingOptionController<float>
{
}
