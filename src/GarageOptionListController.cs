/*
 * Drives one garage tuning panel, a list of option rows that each edit one field of a
 * NHostData.GarageSetup. On Start it fetches the subject player's current setup, pushes each field
 * into its row through for_all_setup_elements, and sets the panel's initial look. ApplySettings
 * later walks the same mapping the other way, copying row values back into a setup. A four-value
 * panel state, set through Deselect, Highlight, Select and Unfocus, decides colours, scale and
 * which row is selected. While the panel is selected, ButtonPress sends left/right to the current
 * row and uses up/down to move between active, selectable rows.
 */
using UnityEngine;
using UnityEngine.UI;
using DORNEMEX;
using TMPro;
using DORNEMEX.Types;

public class GarageOptionListController : MonoBehaviour {

	/// <summary>
	/// Names the setup field a row edits; for_all_setup_elements maps each value to one GarageSetup
	/// field. INVALID maps to none, so a row left at INVALID is neither loaded nor written back.
	/// </summary>
	public enum SetupElement
	{
		INVALID,             
		BRAKE_BIAS,          
		FRONT_RIDE_HEIGHT,   
		FRONT_SPOILER,       
		FRONT_SWAYBAR,       
		FRONT_WEIGHT,        
		GEAR_1,              
		GEAR_2,              
		GEAR_3,              
		GEAR_4,              
		LEFT_WEIGHT,         
		LF_BUMP,             
		LF_CAMBER,           
		LF_PRESSURE,         
		LF_REBOUND,          
		LF_SPRINGS,          
		LR_BUMP,             
		LR_PRESSURE,         
		LR_REBOUND,          
		LR_SPRINGS,          
		REAR_END_RATIO,      
		REAR_RIDE_HEIGHT,    
		REAR_SPOILER,        
		REAR_SWAYBAR,        
		RF_BUMP,             
		RF_CAMBER,           
		RF_PRESSURE,         
		RF_REBOUND,          
		RF_SPRINGS,          
		RR_BUMP,             
		RR_PRESSURE,         
		RR_REBOUND,          
		RR_SPRINGS,          
		TRACKBAR_L,          
		TRACKBAR_R,          
		TRIM,                
		WEDGE,               
		WHEEL_LOCK,          
		FRONT_SPOILER_Z,        
		REAR_SPOILER_Z,          
		LF_PRELOAD,          
		LR_PRELOAD,          
		RF_PRELOAD,          
		RR_PRELOAD,          
		LF_OFFSET_X,         
		LR_OFFSET_X,         
		RF_OFFSET_X,         
		RR_OFFSET_X,         
        FRONT_STAGGER,      
        REAR_STAGGER,       
    };

	/// <summary>
	/// Visual state of the whole panel; set_list_state applies it to rows, section labels,
	/// overlays, colours and scale.
	/// </summary>
	private enum ListState
	{
		LS_DESELECTED,
		LS_HIGHLIGHTED,
		LS_SELECTED,
		LS_UNFOCUSED,
	};

	/// <summary>
	/// Panel category from the inspector; only GC_SHOCKS is checked, and it makes that panel start
	/// highlighted in Start.
	/// </summary>
	private enum GarageCategory
	{
		GC_SHOCKS,
		GC_SPRINGS,
		GC_TIRES,
		GC_MISC,
		GC_WEIGHT,
		GC_GEARS,
	};

	/// <summary>
	/// Per-row step for for_all_setup_elements: it receives the row and the current field value and
	/// returns the value to store back into that field.
	/// </summary>
	private delegate float setup_element_operation(ListGarageOptionController gc, float f);



	[SerializeField] private GarageCategory m_category;
	[SerializeField] private TextMeshProUGUI m_title;
	[SerializeField] private Image m_title_bar;
	[SerializeField] private Image m_list_background;
	[SerializeField] private GameObject m_list_highlight;
	[SerializeField] private GameObject m_list_darkener;
	/// <summary>
	/// Rows in display order; m_current_selection and the up/down searches index into this array.
	/// </summary>
	[SerializeField] private ListGarageOptionController[] m_list_options;
	[SerializeField] private GarageSectionLabel[] m_section_labels;
	[SerializeField] private CanvasGroup m_list_canvas_group;

	/// <summary>
	/// Last state passed to set_list_state; ButtonPress acts only in LS_SELECTED.
	/// </summary>
	private ListState m_state;
	/// <summary>
	/// Index of the row that receives left/right input; it is reset to 0 each time the panel enters
	/// LS_SELECTED.
	/// </summary>
	private int m_current_selection;
	/// <summary>
	/// False until Start has loaded the setup into the rows; read through IsReady.
	/// </summary>
	private bool m_is_ready;

	/// <summary>
	/// Gear count of the default transmission from the global provider, read fresh on each call.
	/// </summary>
	private static int get_num_gears()
	{
		return DORNEMEXProviderManager.GetGlobal().GetDefaultTransmission().num_gears;
	}

	/// <summary>
	/// Decides whether a row may be edited. Spoiler rows depend on the current league's hasWings
	/// flag. Gear rows after the first depend on the gear count: with a 3-gear transmission, GEAR_2
	/// and GEAR_3 return true and GEAR_4 returns false because 3 &gt;= 4 fails. Every other element
	/// returns true, including INVALID and any unlisted value.
	/// </summary>
	private static bool is_element_selectable(SetupElement s)
	{
		if(s == SetupElement.FRONT_SPOILER ||
			s == SetupElement.REAR_SPOILER ||
			s == SetupElement.FRONT_SPOILER_Z ||
			s == SetupElement.REAR_SPOILER_Z)
		{
			LeagueType league = DORNEMEXOptionsHub.GetGlobal().GetLeague();
			return DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(league).hasWings;
		}

		switch(s)
		{
			case SetupElement.GEAR_2:
				return get_num_gears() >= 2;
			case SetupElement.GEAR_3:
				return get_num_gears() >= 3;
			case SetupElement.GEAR_4:
				return get_num_gears() >= 4;
			case SetupElement.INVALID:
			case SetupElement.BRAKE_BIAS:
			case SetupElement.FRONT_RIDE_HEIGHT:
			case SetupElement.FRONT_SWAYBAR:
			case SetupElement.FRONT_WEIGHT:
			case SetupElement.GEAR_1:
			case SetupElement.LEFT_WEIGHT:
			case SetupElement.LF_BUMP:
			case SetupElement.LF_CAMBER:
			case SetupElement.LF_PRESSURE:
			case SetupElement.LF_REBOUND:
			case SetupElement.LF_SPRINGS:
			case SetupElement.LR_BUMP:
			case SetupElement.LR_PRESSURE:
			case SetupElement.LR_REBOUND:
			case SetupElement.LR_SPRINGS:
			case SetupElement.REAR_END_RATIO:
			case SetupElement.REAR_RIDE_HEIGHT:
			case SetupElement.REAR_SWAYBAR:
			case SetupElement.RF_BUMP:
			case SetupElement.RF_CAMBER:
			case SetupElement.RF_PRESSURE:
			case SetupElement.RF_REBOUND:
			case SetupElement.RF_SPRINGS:
			case SetupElement.RR_BUMP:
			case SetupElement.RR_PRESSURE:
			case SetupElement.RR_REBOUND:
			case SetupElement.RR_SPRINGS:
			case SetupElement.TRACKBAR_L:
			case SetupElement.TRACKBAR_R:
			case SetupElement.TRIM:
			case SetupElement.WEDGE:
			case SetupElement.WHEEL_LOCK:
			case SetupElement.LF_PRELOAD:
			case SetupElement.LR_PRELOAD:
			case SetupElement.RF_PRELOAD:
			case SetupElement.RR_PRELOAD:
			case SetupElement.LF_OFFSET_X:
			case SetupElement.LR_OFFSET_X:
			case SetupElement.RF_OFFSET_X:
			case SetupElement.RR_OFFSET_X:
            case SetupElement.FRONT_STAGGER:
            case SetupElement.REAR_STAGGER:
            default:
				return true;
		}
	}

	/// <summary>
	/// Applies op to each active row in array order, reading the setup field named by the row's
	/// element and storing op's result back there, then returns the setup. Rows whose GameObject is
	/// inactive are skipped, so their fields keep the incoming values. If two active rows share an
	/// element, op runs for both and the later row's result is kept.
	/// </summary>
	private NHostData.GarageSetup for_all_setup_elements(NHostData.GarageSetup s, setup_element_operation op)
	{
		for (int i = 0; i < m_list_options.Length; i ++)
		{
			ListGarageOptionController m_iter = m_list_options[i];
			// activeSelf reads only the row's own active flag, not its parents'.
			if (!m_iter.gameObject.activeSelf) { continue; }
			
			switch (m_iter.GetSetupElementType())
			{
				case SetupElement.BRAKE_BIAS:
					s.brake_bias = op(m_iter, s.brake_bias);
					break;
				case SetupElement.FRONT_RIDE_HEIGHT:
					s.front.height = op(m_iter, s.front.height);
					break;
				case SetupElement.FRONT_SPOILER:
					s.front.spoiler = op(m_iter, s.front.spoiler);
					break;
				case SetupElement.FRONT_SWAYBAR:
					s.front.swaybar = op(m_iter, s.front.swaybar);
					break;
				case SetupElement.FRONT_WEIGHT:
					s.nose_weight = op(m_iter, s.nose_weight);
					break;
				case SetupElement.GEAR_1:
					s.gearbox_0 = op(m_iter, s.gearbox_0);
					break;
				case SetupElement.GEAR_2:
					s.gearbox_1 = op(m_iter, s.gearbox_1);
					break;
				case SetupElement.GEAR_3:
					s.gearbox_2 = op(m_iter, s.gearbox_2);
					break;
				case SetupElement.GEAR_4:
					s.gearbox_3 = op(m_iter, s.gearbox_3);
					break;
				case SetupElement.LEFT_WEIGHT:
					s.left_weight = op(m_iter, s.left_weight);
					break;
				case SetupElement.LF_BUMP:
					s.wheel_lf.bump = op(m_iter, s.wheel_lf.bump);
					break;
				case SetupElement.LF_CAMBER:
					s.wheel_lf.camber = op(m_iter, s.wheel_lf.camber);
					break;
				case SetupElement.LF_PRESSURE:
					s.wheel_lf.tire_pressure = op(m_iter, s.wheel_lf.tire_pressure);
					break;
				case SetupElement.LF_REBOUND:
					s.wheel_lf.rebound = op(m_iter, s.wheel_lf.rebound);
					break;
				case SetupElement.LF_SPRINGS:
					s.wheel_lf.spring = op(m_iter, s.wheel_lf.spring);
					break;
				case SetupElement.LR_BUMP:
					s.wheel_lr.bump = op(m_iter, s.wheel_lr.bump);
					break;
				case SetupElement.LR_PRESSURE:
					s.wheel_lr.tire_pressure = op(m_iter, s.wheel_lr.tire_pressure);
					break;
				case SetupElement.LR_REBOUND:
					s.wheel_lr.rebound = op(m_iter, s.wheel_lr.rebound);
					break;
				case SetupElement.LR_SPRINGS:
					s.wheel_lr.spring = op(m_iter, s.wheel_lr.spring);
					break;
				case SetupElement.REAR_END_RATIO:
					s.rear_end_ratio = op(m_iter, s.rear_end_ratio);
					break;
				case SetupElement.REAR_RIDE_HEIGHT:
					s.rear.height = op(m_iter, s.rear.height);
					break;
				case SetupElement.REAR_SPOILER:
					s.rear.spoiler = op(m_iter, s.rear.spoiler);
					break;
				case SetupElement.REAR_SWAYBAR:
					s.rear.swaybar = op(m_iter, s.rear.swaybar);
					break;
				case SetupElement.RF_BUMP:
					s.wheel_rf.bump = op(m_iter, s.wheel_rf.bump);
					break;
				case SetupElement.RF_CAMBER:
					s.wheel_rf.camber = op(m_iter, s.wheel_rf.camber);
					break;
				case SetupElement.RF_PRESSURE:
					s.wheel_rf.tire_pressure = op(m_iter, s.wheel_rf.tire_pressure);
					break;
				case SetupElement.RF_REBOUND:
					s.wheel_rf.rebound = op(m_iter, s.wheel_rf.rebound);
					break;
				case SetupElement.RF_SPRINGS:
					s.wheel_rf.spring = op(m_iter, s.wheel_rf.spring);
					break;
				case SetupElement.RR_BUMP:
					s.wheel_rr.bump = op(m_iter, s.wheel_rr.bump);
					break;
				case SetupElement.RR_PRESSURE:
					s.wheel_rr.tire_pressure = op(m_iter, s.wheel_rr.tire_pressure);
					break;
				case SetupElement.RR_REBOUND:
					s.wheel_rr.rebound = op(m_iter, s.wheel_rr.rebound);
					break;
				case SetupElement.RR_SPRINGS:
					s.wheel_rr.spring = op(m_iter, s.wheel_rr.spring);
					break;
				case SetupElement.TRACKBAR_L:
					s.trackbar_l = op(m_iter, s.trackbar_l);
					break;
				case SetupElement.TRACKBAR_R:
					s.trackbar_r = op(m_iter, s.trackbar_r);
					break;
				case SetupElement.TRIM:
					s.trim = op(m_iter, s.trim);
					break;
				case SetupElement.WEDGE:
					s.wedge = op(m_iter, s.wedge);
					break;
				case SetupElement.WHEEL_LOCK:
					s.wheel_lock = op(m_iter, s.wheel_lock);
					break;
				case SetupElement.FRONT_SPOILER_Z:
					s.front.spoiler_z = op(m_iter, s.front.spoiler_z);
					break;
				case SetupElement.REAR_SPOILER_Z:
					s.rear.spoiler_z = op(m_iter, s.rear.spoiler_z);
					break;
				case SetupElement.LF_PRELOAD:
					s.wheel_lf.preload = op(m_iter, s.wheel_lf.preload);
					break;
				case SetupElement.LR_PRELOAD:
					s.wheel_lr.preload = op(m_iter, s.wheel_lr.preload);
					break;
				case SetupElement.RF_PRELOAD:
					s.wheel_rf.preload = op(m_iter, s.wheel_rf.preload);
					break;
				case SetupElement.RR_PRELOAD:
					s.wheel_rr.preload = op(m_iter, s.wheel_rr.preload);
					break;
				case SetupElement.LF_OFFSET_X:
					s.wheel_lf.offset_x = op(m_iter, s.wheel_lf.offset_x);
					break;
				case SetupElement.LR_OFFSET_X:
					s.wheel_lr.offset_x = op(m_iter, s.wheel_lr.offset_x);
					break;
				case SetupElement.RF_OFFSET_X:
					s.wheel_rf.offset_x = op(m_iter, s.wheel_rf.offset_x);
					break;
				case SetupElement.RR_OFFSET_X:
					s.wheel_rr.offset_x = op(m_iter, s.wheel_rr.offset_x);
					break;
                case SetupElement.FRONT_STAGGER:
                    s.front.stagger = op(m_iter, s.front.stagger);
                    break;
                case SetupElement.REAR_STAGGER:
                    s.rear.stagger = op(m_iter, s.rear.stagger);
                    break;
                // INVALID and any unmapped element leave the setup untouched.
                default:
					break;
			}
		}

		return s;
	}

	/// <summary>
	/// The callback returns v unchanged and the result of for_all_setup_elements is discarded, so s
	/// is only read here.
	/// </summary>
	private void load_garage_setup(NHostData.GarageSetup s)
	{
		for_all_setup_elements(s, delegate(ListGarageOptionController gc, float v)
		{
			// SetValue must come first: it stores v as the row's default along with the selectable
			// flag, and SetDefaultValue then copies that default into the current value and the
			// display.
			gc.SetValue(v, is_element_selectable(gc.GetSetupElementType()));
			
			gc.SetDefaultValue();
			return v;
		});
	}

	/// <summary>
	/// Rows: deselected and unfocused deselect all of them, selected selects only the first, and
	/// highlighted highlights all. Section labels are highlighted only in the highlighted state.
	/// The highlight object shows only while selected, and the darkener only while unfocused.
	/// </summary>
	private void set_list_state(ListState list_state)
	{
		m_state = list_state;

		for (int i = 0; i < m_list_options.Length; i++)
		{
			if (list_state == ListState.LS_DESELECTED)
			{
				m_list_options[i].SetDeselected();
			}
			else if (list_state == ListState.LS_UNFOCUSED)
			{
				m_list_options[i].SetDeselected();
			}
			else if (list_state == ListState.LS_SELECTED)
			{
				if(i == 0)
				{
					m_list_options[i].SetSelected();
				}
				else
				{
					m_list_options[i].SetDeselected();
				}
			}
			else
			{
				m_list_options[i].SetHighlighted();
			}
		}

		for (int i = 0; i < m_section_labels.Length; i++)
		{
			if (list_state == ListState.LS_DESELECTED)
			{
				m_section_labels[i].SetDeselected();
			}
			else if (list_state == ListState.LS_UNFOCUSED)
			{
				m_section_labels[i].SetDeselected();
			}
			else if (list_state == ListState.LS_SELECTED)
			{
				m_section_labels[i].SetDeselected();
			}
			else
			{
				m_section_labels[i].SetHighlighted();
			}
		}

		m_list_highlight.SetActive(list_state == ListState.LS_SELECTED);
		m_list_darkener.SetActive(list_state == ListState.LS_UNFOCUSED);

		// Title and background use the selected palette only in LS_HIGHLIGHTED. In LS_SELECTED
		// they go back to the deselected palette, while the panel stays scaled up to 1.05.
		switch (list_state)
		{
			case ListState.LS_DESELECTED:
				m_title.color = MachStyleSupplier.garageTitleDeselected;
				m_title_bar.color = MachStyleSupplier.garageTitleStripesDeselected;
				m_list_background.color = MachStyleSupplier.garageTileDeselected;
                m_list_canvas_group.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                break;
			case ListState.LS_UNFOCUSED:
				m_title.color = MachStyleSupplier.garageTitleDeselected;
				m_title_bar.color = MachStyleSupplier.garageTitleStripesDeselected;
				m_list_background.color = MachStyleSupplier.garageTileDeselected;
                m_list_canvas_group.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                break;
			case ListState.LS_HIGHLIGHTED:
				m_title.color = MachStyleSupplier.garageTitleSelected;
				m_title_bar.color = MachStyleSupplier.garageTitleStripesSelected;
				m_list_background.color = MachStyleSupplier.garageTileSelected;
                m_list_canvas_group.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1f);
                break;
			case ListState.LS_SELECTED:
				m_title.color = MachStyleSupplier.garageTitleDeselected;
				m_title_bar.color = MachStyleSupplier.garageTitleStripesDeselected;
				m_list_background.color = MachStyleSupplier.garageTileDeselected;
                m_list_canvas_group.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1f);
                // Making the panel the last sibling makes Unity UI draw it after its siblings, so
                // the enlarged panel sits on top.
                m_list_canvas_group.gameObject.transform.SetAsLastSibling();
                // Each entry into LS_SELECTED starts editing from the first row, whatever was
                // selected before.
                m_current_selection = 0;
				m_list_options[m_current_selection].SetSelected();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// The four public state calls only forward to set_list_state, which reapplies every visual
	/// even when the state has not changed.
	/// </summary>
	public void Deselect()
	{
		set_list_state(ListState.LS_DESELECTED);
	}

	public void Highlight()
	{
		set_list_state(ListState.LS_HIGHLIGHTED);
	}

	public void Select()
	{
		set_list_state(ListState.LS_SELECTED);
	}

	public void Unfocus()
	{
		set_list_state(ListState.LS_UNFOCUSED);
	}

	/// <summary>
	/// Reloads the rows from s and resets each row's current value to the loaded one, which
	/// discards edits not yet applied.
	/// </summary>
	public void LoadGarageSetup(NHostData.GarageSetup s)
	{
		load_garage_setup(s);
	}

	/// <summary>
	/// True once Start has loaded the setup; nothing here sets it back to false.
	/// </summary>
	public bool IsReady()
	{
		return m_is_ready;
	}

	/// <summary>
	/// Copies each active row's current value into the matching field of s and returns the result.
	/// Fields of inactive rows and INVALID rows keep their incoming values, while rows that are not
	/// selectable still write back their current value.
	/// </summary>
	public NHostData.GarageSetup ApplySettings(NHostData.GarageSetup s)
	{
		return for_all_setup_elements(s, delegate(ListGarageOptionController gc, float v)
		{
			return gc.GetValue();
		});
	}

	/// <summary>
	/// Returns the index of the next row below the current one that is active and enabled and
	/// reports IsSelectable, or -1 if there is none. For example, with current row 2, an
	/// unselectable row 3 and a selectable row 4, it returns 4.
	/// </summary>
	private int next_move_down()
	{
		for (int i = m_current_selection + 1; i < m_list_options.Length; i++)
		{
			if (m_list_options[i].isActiveAndEnabled && m_list_options[i].IsSelectable())
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The same search upward; from row 0 it returns -1 at once.
	/// </summary>
	private int next_move_up()
	{
		for (int i = m_current_selection - 1; i >= 0; i--)
		{
			if (m_list_options[i].isActiveAndEnabled && m_list_options[i].IsSelectable())
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Only acts while the panel is selected; in every other state all buttons are ignored.
	/// Left/right go to the current row, which plays its own sounds. Up/down move the selection and
	/// play Select, or play Bonk when no eligible row lies in that direction.
	/// </summary>
	public void ButtonPress(Overlay.OverlayMessage button)
	{
		if (m_state == ListState.LS_SELECTED)
		{
			switch (button.msg)
			{
				case Overlay.Message.Left:
				case Overlay.Message.AnalogLeft:
					m_list_options[m_current_selection].Left();
					break;
				case Overlay.Message.Right:
				case Overlay.Message.AnalogRight:
					m_list_options[m_current_selection].Right();
					break;
				case Overlay.Message.Up:
				case Overlay.Message.AnalogUp:
					if(next_move_up() >= 0)
					{
						Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Select);
						m_list_options[m_current_selection].SetDeselected();
						m_current_selection = next_move_up();
						m_list_options[m_current_selection].SetSelected();
					}
					else
					{
						Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Bonk);
					}
					break;
				case Overlay.Message.Down:
				case Overlay.Message.AnalogDown:
					if(next_move_down() >= 0)
					{
						Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Select);
						m_list_options[m_current_selection].SetDeselected(); 
						m_current_selection = next_move_down();
						m_list_options[m_current_selection].SetSelected();
					}
					else
					{
						Overlay.OverlayHelper.PlaySound(DORNEMEX.AudioSystem.UISound.Bonk);
					}
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Needs a VSGarage on this object's parent's parent; the setup shown is the current one for
	/// that garage's subject player.
	/// </summary>
	private void Start()
	{
		VSGarage g = transform.parent.parent.GetComponent<VSGarage>();
		int driverID = g.GetSubjectPlayer();
		GarageSetupManager manager = DORNEMEXProviderManager.GetGlobal().GetGarageSetupManager();
		
		NHostData.GarageSetup s = manager.GetCurrentSetupInfo(driverID).setup;

		load_garage_setup(s);

		m_current_selection = 0;
		// A GC_SHOCKS panel starts highlighted, and every other category starts deselected.
		if (m_category == GarageCategory.GC_SHOCKS)
		{
			set_list_state(ListState.LS_HIGHLIGHTED);
		}
		else
		{
			set_list_state(ListState.LS_DESELECTED);
		}

		// The panel is marked ready only after the rows hold the loaded setup and the initial
		// state is applied, and before the garage is asked to cache its saved setup.
		m_is_ready = true;

		g.MaybeCacheSavedSetup();
	}
}
