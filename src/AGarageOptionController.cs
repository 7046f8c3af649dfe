/*
 * Adds garage-screen highlight states on top of the pitting option controller's value handling.
 * Subclasses must supply GetValue as a float, so an int or float option can report a number to
 * garage code through IGarageOptionController. The three state methods recolor the title and field
 * with MachStyleSupplier colors and toggle the background image and the arrows' container. They
 * hide the base class's non-virtual SetSelected and SetDeselected, so a call through an
 * APittingOptionController reference still runs the font-based base versions.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class AGarageOptionController<T> : APittingOptionController<T>, IGarageOptionController
{
	#pragma warning disable 649
	[SerializeField] protected Sprite m_highlighted;
	#pragma warning restore 649

	public abstract float GetValue();
	protected bool m_selectable = true;

	/// <summary>
	/// A non-selectable option is drawn with the disabled color instead of the normal deselected
	/// color.
	/// </summary>
	Color get_deselect_color()
	{
		return m_selectable ? MachStyleSupplier.garageOptionDeselected : MachStyleSupplier.garageOptionDisabled;
	}

	public bool IsSelectable()
	{
		return m_selectable;
	}

	/// <summary>
	/// Uses the same text color as SetSelected but hides the background and the left arrow's
	/// parent, which is the whole arrow container when both arrows share it.
	/// </summary>
	public void SetHighlighted()
	{
		m_option_field.color = MachStyleSupplier.garageOptionSelected;
		m_option_title.color = MachStyleSupplier.garageOptionSelected;
		if(m_background != null) m_background.enabled = false;
		if(m_leftArrow != null) m_leftArrow.transform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Toggles the left arrow's parent rather than the arrow itself, so every object under that
	/// parent appears or disappears with it.
	/// </summary>
	public void SetSelected()
	{
		m_option_field.color = MachStyleSupplier.garageOptionSelected;
		m_option_title.color = MachStyleSupplier.garageOptionSelected;
		if(m_background != null) m_background.enabled = true;
		if(m_leftArrow != null) m_leftArrow.transform.parent.gameObject.SetActive(true);
	}

	public void SetDeselected()
	{
		m_option_field.color = get_deselect_color();
		m_option_title.color = get_deselect_color();
		if(m_background != null) m_background.enabled = false;
		if(m_leftArrow != null) m_leftArrow.transform.parent.gameObject.SetActive(false);
	}
}

public abstract class AIntGarageOptionController : AGarageOptionController<int>
{
}

public abstract class AFloatGarageOptionController : AGarageOptionController<float>
{
}
