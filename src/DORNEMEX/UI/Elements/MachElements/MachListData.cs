/*
 * Defines the data side of Mach lists. AMachDataElement holds an untyped payload.
 * AMachListDataElement adds the enabled, selectable, visible and blank-line flags behind
 * IMachMenuButtonDisplayable, and gives every accessor a neutral default so derived elements
 * override only what their visual reads. AMachVListSubDataElement is a value picker over a list of
 * MachVListBasicControlNode: init stores the values and finds the selected index, Increment and
 * Decrement move that index within range, and GetLabel and GetPayload read the node at the current
 * index.
 */
using System.Collections.Generic;
using DORNEMEX.GameState;
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// Every data container that you handoff to the list visual needs to derive from this class.
	/// </summary>
	public abstract class AMachDataElement
	{
		/// <summary>
		/// Stored as object, so value-type payloads are boxed.
		/// </summary>
		protected object		m_payload = null;
		//-----------------------
		protected AMachDataElement() {}
		
		public virtual void SetPayload<T>(T payload)
		{
			m_payload = payload;
		}

		public virtual T GetPayload<T>()
		{
			// The cast must match the stored type. A different type throws InvalidCastException,
			// and a value-type T with no payload set fails when unboxing null.
			T payload = (T)m_payload;
			return payload;
		}
	}

	/// <summary>
	/// Most lists will use this class to interface with the list visual. All accessors return a default
	/// value and can be overridden by the deriver
	/// </summary>
	public abstract class AMachListDataElement : AMachDataElement, IMachMenuButtonDisplayable
	{
        protected bool		m_is_enabled;
		protected bool		m_is_selectable;
		protected bool		m_is_visible;
		protected bool		m_is_blank_line;
		//-----------------------
		
		public abstract string GetId();
		
		//-----------------------
		//---------Constructors---------
		protected AMachListDataElement()
		{
			// With no arguments an element starts enabled, selectable and visible, and
			// m_is_blank_line stays false until it is set through the interface.
			init(true, true, true);
		}
		
		protected AMachListDataElement(bool is_enabled, bool is_selectable, bool is_visible)
		{
			init(is_enabled, is_selectable, is_visible);
		}

		private void init(bool is_enabled, bool is_selectable, bool is_visible)
		{
			m_is_enabled = is_enabled;
			m_is_selectable = is_selectable;
			m_is_visible = is_visible;
		}
		
		//---------Accessors---------
        public virtual string GetLabel()
		{
			return string.Empty;
		}
        
        public virtual string GetLabel2()
		{
			return string.Empty;
		}
        public virtual string GetLabel3()
		{
			return string.Empty;
		}
        public virtual string GetLabel4()
		{
			return string.Empty;
		}
        public virtual string GetLabel5()
		{
			return string.Empty;
		}

        public virtual float GetFloatValue()
        {
            // The float default is 1, unlike the int accessors, which default to 0.
            return 1f;
        }

		
		public virtual string GetTitle()
		{
			return string.Empty;
		}
		
		public virtual string GetSubHeading()
		{
			return string.Empty;
		}

		public virtual Sprite GetImage()
		{
			return null;
		}
        
        public virtual Sprite GetImage2()
		{
			return null;
		}

        public virtual bool GetBool()
		{
			return false;
		}
        public virtual bool GetBool2() { return false; }
        public virtual bool GetBool3() { return false; }
        public virtual bool GetBool4() { return false; }
        public virtual bool GetBool5() { return false; }
        public virtual bool GetBool6() { return false; }
        public virtual bool GetBool7() { return false; }
        public virtual bool GetBool8() { return false; }
        public virtual bool GetBool9() { return false; }
        public virtual bool GetBool10() { return false; }
        public virtual bool GetBool11() { return false; }

		public virtual Color GetColor()
		{
			return Color.white;
		}

		public virtual int GetInt()
		{
			return 0;
		}
        
        public virtual int GetInt2()
		{
			return 0;
		}
        
        public virtual int GetInt3()
		{
			return 0;
		}
        
        public virtual int GetInt4()
		{
			return 0;
		}
        
        public virtual int GetInt5()
		{
			return 0;
		}
        
        public virtual int GetInt6()
		{
			return 0;
		}
        
        public virtual int GetInt7()
		{
			return 0;
		}
        
        public virtual int GetInt8()
		{
			return 0;
		}

        public virtual int GetInt9()
        {
            return 0;
        }

        public virtual int GetInt10()
        {
            return 0;
        }

        public virtual TeamId GetTeamId()
		{
			// Returns a default-constructed TeamId rather than null.
			return new TeamId();
		}
		
		public virtual ISeasonProgress GetSeasonProgress()
		{
			return null;
		}

        public virtual ISeasonProgressViewModel GetSeasonProgressViewModel()
        {
            return null;
        }

		public virtual ChassisWorkPlanDisplay GetWorkPlanDisplay()
		{
			return null;
		}

		public virtual CarPartDisplay GetCarPartDisplay()
		{
			return null;
		}

        public virtual PerDifficultyData[] GetPDD()
        {
            return null;
        }

		//---------Mutators---------

		void IMachMenuButtonDisplayable.SetIsEnabled(bool is_enabled)
		{
			// The flag setters and getters are explicit interface members, so callers reach them
			// only through an IMachMenuButtonDisplayable reference.
			m_is_enabled = is_enabled;
		}
		
		void IMachMenuButtonDisplayable.SetIsSelectable(bool is_selectable)
		{
			m_is_selectable = is_selectable;
		}
		
		void IMachMenuButtonDisplayable.SetIsVisible(bool is_visible)
		{
			m_is_visible = is_visible;
		}
		
		void IMachMenuButtonDisplayable.SetIsBlankLine(bool is_blank_line)
		{
			m_is_blank_line = is_blank_line;
		}
		
		bool IMachMenuButtonDisplayable.IsEnabled()
		{
			return m_is_enabled;
		}
		
		bool IMachMenuButtonDisplayable.IsSelectable()
		{
			return m_is_selectable;
		}
				
		bool IMachMenuButtonDisplayable.IsVisible()
		{
			return m_is_visible;
		}
		
		bool IMachMenuButtonDisplayable.IsBlankLine()
		{
			return m_is_blank_line;
		}
	}

	/// <summary>
	/// The parameterless constructor leaves m_values null and the index at -1, so a derived class
	/// that uses it must call init before anything reads the selection.
	/// </summary>
	public abstract class AMachVListSubDataElement : AMachListDataElement, IMachVListControllable
	{
		protected string                                m_id = string.Empty;
		protected string								m_title = string.Empty;
		/// <summary>
		/// Set to -1 by the constructors that take no int value.
		/// </summary>
		protected int									m_int_value = 0;
		
		/// <summary>
		/// Falls back to the first value when selected_id is given but matches no value, so
		/// GetLabel and GetPayload stay in range.
		/// </summary>
		protected int                                   m_selected_idx = -1;
		/// <summary>
		/// Captured once in init from m_values.Count. Every bound check uses it, and later changes
		/// to the list do not update it.
		/// </summary>
		protected int                                   m_max_count = 0;
		protected List<MachVListBasicControlNode>       m_values = null;

		//----------------------------------------------
		//---------Constructors---------
		public AMachVListSubDataElement()
		{}
		
		public AMachVListSubDataElement(string id, string title, List<MachVListBasicControlNode> values, string selected_id)
		{
			// Constructors without flag arguments start the element enabled, selectable and
			// visible.
			init(id, title, -1, values, true, true, true, selected_id);
		}
		
		public AMachVListSubDataElement(string id, string title, int int_value, List<MachVListBasicControlNode> values, string selected_id)
		{
			init(id, title, int_value, values, true, true, true, selected_id);
		}
		
		public AMachVListSubDataElement(string id, string title, List<MachVListBasicControlNode> values, bool is_enabled, bool is_selectable, bool is_visible, string selected_id)
		{
			init(id, title, -1, values, is_enabled, is_selectable, is_visible, selected_id);
		}

        /// <summary>
        /// Searches the first m_max_count values in order, and the first matching id wins. With no
        /// match the index stays where it was, so SetSelectedById with an unknown id changes
        /// nothing.
        /// </summary>
        protected void set_selected_by_id(string id)
        {
            for (int ii = 0; ii < m_max_count; ii++)
            {
                if (m_values[ii].id == id)
                {
                    m_selected_idx = ii;
                    return;
                }
            }
        }

		protected void init(string id, string title, int int_value, List<MachVListBasicControlNode> values, bool is_enabled, bool is_selectable, bool is_visible, string selected_id)
		{
			m_id = id;
			m_title = title;
			m_int_value = int_value;
			m_values = values;
			
			m_is_enabled = is_enabled;
			m_is_selectable = is_selectable;
			m_is_visible = is_visible;
			
			m_max_count = m_values.Count;
			
			
			// A null selected_id skips the search and selects the first value.
			if (selected_id != null)
			{
				m_selected_idx = 0;
				set_selected_by_id(selected_id);
			}
			else
			{
				m_selected_idx = 0;
			}
		}
		
		/// <summary>
		/// Clamps instead of wrapping: at index 0 nothing changes and false is returned, so the
		/// caller can tell whether anything moved.
		/// </summary>
		public virtual bool Decrement()
		{
			bool is_changed = false;
			if (m_selected_idx > 0)
			{
				m_selected_idx--;
				is_changed = true;
			}
			
			return is_changed;
		}

		public virtual bool Increment()
		{
			bool is_changed = false;
			// With three values, index 2 is the top. Increment there returns false and the index
			// stays 2.
			if (m_selected_idx < m_max_count - 1)
			{
				m_selected_idx ++;
				is_changed = true;
			}
			
			return is_changed;
		}
		
		public virtual void SetTitle(string title)
		{
			m_title = title;
		}
		
		public virtual void SetSelectedById(string id)
		{
			set_selected_by_id(id);
		}
		
		public virtual bool IsAtHighEdge()
		{
			// With a single value, both edge checks are true at once.
			return (m_selected_idx == m_max_count - 1);
		}

		public virtual bool IsAtLowEdge()
		{
			return (m_selected_idx == 0);
		}
		
		/// <summary>
		/// Does nothing here, so the number of choices stays at what init captured unless a
		/// subclass overrides it.
		/// </summary>
		public virtual void SetNumberOfChoices( int max_choices )
		{}

		public virtual int GetCurrentNumberOfChoices()
		{
			return m_max_count;
		}
		
		public virtual void SaveSnapshot()
		{
			//can be overridden for sub-lists that have complex values and changed states
		}

		public virtual bool ChangedFromSnapshot()
		{
			//can be overridden for sub-lists that have complex values and changed states
			return false;
		}
		//---------Accessors---------

		public override string GetId()
		{
			return m_id;
		}
		
		public override string GetTitle()
		{
			return m_title;
		}
		
		public override string GetLabel()
		{
			// Reads the node at the current index, so m_values must hold at least one node.
			return m_values[m_selected_idx].label;
		}

		//---------Mutators---------
		public override void SetPayload<TPayload>(TPayload payload)
		{
			
		}

		public override TPayload GetPayload<TPayload>()
		{
			// Returns the selected node's payload rather than m_payload, so the result follows
			// Increment and Decrement. The same cast rules apply as in the base GetPayload.
			TPayload payload = (TPayload)m_values[m_selected_idx].payload;
			return payload;
		}
	}
}
