/*
 * Concrete list data elements, each storing fixed constructor values and exposing them through the
 * generic AMachListDataElement accessors, so a list visual can read them without knowing the
 * element type. Which accessor carries which value differs per class; GetInt is a purchase cost in
 * one class, a race count in another and an engine stat in a third. A visual and the element it
 * shows must therefore agree on the mapping. GetId strings are built from stored fields, and
 * constructors without flag arguments leave an element enabled, selectable and visible. The only
 * derived values are the catalog discount percentage and the chassis slot's at-max flag and
 * work-dependent amount.
 */
using DORNEMEX.UI;
using DORNEMEX.GameState;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// Don't overthink it. Use for a basic title/image only list. Any list that doesn't deal in numbers,
	/// has more than a string label and an image will need to create a custom data element class
	/// </summary>
	/// 
	
	//==========================================================================================
	//==========================================================================================
	//==========================================================================================
	public class BasicDoubleBoolListDataElement : AMachListDataElement
	{
		string m_title;
		bool m_bool_1;
		bool m_bool_2;
		
		public BasicDoubleBoolListDataElement(string title, bool bool_1, bool bool_2)
		{
			init(title, bool_1, bool_2);
		}
		
		public BasicDoubleBoolListDataElement(string title, bool bool_1, bool bool_2, bool is_enabled, bool is_selectable, bool is_visible)
			:base(is_enabled, is_selectable, is_visible)
		{
			init(title, bool_1, bool_2);
		}

		void init(string title, bool bool_1, bool bool_2)
		{
			m_title = title;
			m_bool_1 = bool_1;
			m_bool_2 = bool_2;
		}
		
		public override string GetId()
		{
			// The id joins the title and both flags with dots, for example "Brakes.True.False".
			// Entries with the same title but different flags therefore get different ids.
			return string.Format("{0}.{1}.{2}", m_title, m_bool_1.ToString(), m_bool_2.ToString());
		}
		
		public override string GetTitle()
		{
			return m_title;
		}
		
		public override bool GetBool()
		{
			// GetBool and GetBool2 return the two flags in constructor order.
			return m_bool_1;
		}

        public override bool GetBool2()
        {
            return m_bool_2;
        }
	}
	
	//==========================================================================================
	//==========================================================================================
	//==========================================================================================
	public class BasicTitleImageDataElement : AMachListDataElement
	{
		string m_title;
		UnityEngine.Sprite m_image;
		
		public BasicTitleImageDataElement(string title, UnityEngine.Sprite image)
		{
			init(title, image);
		}

		void init(string title, UnityEngine.Sprite image)
		{
			m_title = title;
			m_image = image;
		}
		
		public override string GetId()
		{
			// The title doubles as the id, so two entries with the same title share an id.
			return m_title;
		}
		
		public override string GetTitle()
		{
			return m_title;
		}
		
		public override Sprite GetImage()
		{
			return m_image;
		}
	}
	
	//==========================================================================================
	//==========================================================================================
	//==========================================================================================
	public class BasicTitleSubTitleBoolDataElement : AMachListDataElement
	{
		string m_title;
		string m_body_text;
		bool m_is_button;
        string m_id;
		
		/// <summary>
		/// Uses the title as both the body text and the id, keeps the default flags, and takes
		/// GetBool from bool_value.
		/// </summary>
		public BasicTitleSubTitleBoolDataElement(string title, bool bool_value)
		{
			m_title = title;
			m_body_text = title;
            m_id = title;
			m_is_button = bool_value;
		}
		
		/// <summary>
		/// Sets GetBool to true with the default flags. ControllerMappingButton.SetData shows such
		/// an entry as a button row rather than a category header.
		/// </summary>
		public BasicTitleSubTitleBoolDataElement(string title, string body, int id)
		{
			init(title, body, id, true);
		}

        /// <summary>
        /// This and the next constructor default to not selectable and set GetBool false, which
        /// SetData shows as a category header.
        /// </summary>
        public BasicTitleSubTitleBoolDataElement(string title, int id, bool is_enabled = true, bool is_selectable = false, bool is_visible = true)
            :base(is_enabled, is_selectable, is_visible)
        {
            init(title, string.Empty, id, false);
        }

        public BasicTitleSubTitleBoolDataElement(string title, string subtitle, int id, bool is_enabled = true, bool is_selectable = false, bool is_visible = true)
			:base(is_enabled, is_selectable, is_visible)
		{
			init(title, subtitle, id, false);
		}

		void init(string title, string body_text, int id, bool is_button)
		{
			m_title = title;
			m_body_text = body_text;
            m_is_button = is_button;
            // The int id is stored as its decimal string, for example 7 gives GetId "7".
            m_id = id.ToString();
        }
		
		public override string GetId()
		{
			return m_id;
		}
		
		public override string GetTitle()
		{
			return m_title;
		}

		public override string GetSubHeading()
		{
			return m_body_text;
		}

		public override bool GetBool()
		{
			return m_is_button;
		}
	}

    //==========================================================================================
    //==========================================================================================
    //==========================================================================================
    public class BasicTitleSubTitleDataElement : AMachListDataElement
    {
        string m_id;
        string m_title;
        string m_body_text;
        
        

        public BasicTitleSubTitleDataElement(string id, string title, string body)
        {
            init(id, title, body);
        }

        /// <summary>
        /// The two-argument form reuses the title as the id.
        /// </summary>
        public BasicTitleSubTitleDataElement(string title, string body)
        {
            init(title, title, body);
        }

        void init(string id, string title, string body_text)
        {
            m_id = id;
            m_title = title;
            m_body_text = body_text;
        }

        public override string GetId()
        {
            return m_id;
        }

        public override string GetTitle()
        {
            return m_title;
        }

        public override string GetSubHeading()
        {
            return m_body_text;
        }

        /// <summary>
        /// Changing the title after construction leaves GetId unchanged.
        /// </summary>
        public void SetTitle(string text)
        {
            m_title = text;
        }

        public void SetSubtitle(string text)
        {
            m_body_text = text;
        }
    }
	
	//==========================================================================================
	//==========================================================================================
	//==========================================================================================
	public class BasicTitleSubTitleImageDataElement : AMachListDataElement
	{
		string m_title;
		string m_body_text;
		UnityEngine.Sprite m_image;
		
		public BasicTitleSubTitleImageDataElement(string title, string body, UnityEngine.Sprite image)
		{
			init(title, body, image);
		}

		void init(string title, string body_text, UnityEngine.Sprite image)
		{
			m_title = title;
			m_body_text = body_text;
			m_image = image;
		}
		
		public override string GetId()
		{
			// The id is the title alone, so entries that differ only in subtitle or image share an
			// id.
			return m_title;
		}
		
		public override string GetTitle()
		{
			return m_title;
		}
		
		public override string GetSubHeading()
		{
			return m_body_text;
		}
		
		public override Sprite GetImage()
		{
			return m_image;
		}
	}

	//==========================================================================================
	//==========================================================================================
	//==========================================================================================
    public class CareerStatsDataElement : AMachListDataElement
	{
		/// <summary>
		/// The fields are public, so they can be changed after construction, and the accessors
		/// return the current values.
		/// </summary>
		public UnityEngine.Sprite logo;
		public LeagueType series;
		public int races;
		public int seasons;
		public int lapsTotal;
		public int lapsLed;
		public int poles;
		public int top20;
		public int top10;
		public int top5;
		public int wins;
		public int championships;
        public bool isActive;

        /// <summary>
        /// The short form has no logo, so GetImage returns null, and the element is always active.
        /// </summary>
        public CareerStatsDataElement(LeagueType _series, int _races, int _laps_total, int _laps_led, int _poles, int _top20, int _top10, int _top5, int _wins, int _championships, int _seasons)
        {
            init(null, _series, _races, _laps_total, _laps_led, _poles, _top20, _top10, _top5, _wins, _championships, _seasons, true);
        }

		/// <summary>
		/// The parameter order differs from the accessor order: seasons comes last here but is read
		/// through GetInt2.
		/// </summary>
		public CareerStatsDataElement(UnityEngine.Sprite _logo, LeagueType _series, int _races, int _laps_total, int _laps_led, int _poles, int _top20, int top_10, int top_5, int _wins, int _championships, int _seasons, bool _is_active = true)
		{
			init(_logo, _series, _races, _laps_total, _laps_led, _poles, _top20, top_10, top_5, _wins, _championships, _seasons, _is_active);
		}

		private void init(UnityEngine.Sprite _logo, LeagueType _series, int _races, int _laps_total, int _laps_led, int _poles, int _top20, int _top10, int _top5, int _wins, 
						int _championships, int _seasons, bool _is_active)
		{
			logo = _logo;
			series = _series;
			races = _races;
			lapsTotal = _laps_total;
			lapsLed = _laps_led;
			poles = _poles;
			top20 = _top20;
			top10 = _top10;
            top5 = _top5;
            wins = _wins;
			championships = _championships;
			seasons = _seasons;
			isActive = _is_active;
		}

		//---------Accessors---------
		
		public override string GetId()
		{
			// The id is the numeric value of the league enum, for example a series whose value is
			// 2 gives "2". Two elements for the same series therefore share an id.
			return string.Format("{0}", (int) series);
		}
		
		public override Sprite GetImage()
		{
			return logo;
		}
		
		public override bool GetBool()
		{
			return isActive;
		}
		
		/// <summary>
		/// GetInt through GetInt10 return, in order, races, seasons, total laps, laps led, poles,
		/// top 20, top 10, top 5, wins and championships.
		/// </summary>
		public override int GetInt()
		{
			return races;
		}
		public override int GetInt2()
		{
			return seasons;
		}
		public override int GetInt3()
		{
			return lapsTotal;
		}
		public override int GetInt4()
		{
			return lapsLed;
		}
		public override int GetInt5()
		{
			return poles;
		}
		public override int GetInt6()
		{
			return top20;
		}
		public override int GetInt7()
		{
			return top10;
		}
		public override int GetInt8()
		{
			return top5;
		}
		public override int GetInt9()
		{
			return wins;
		}
		public override int GetInt10()
		{
			return championships;
		}
	}
	
	//==========================================================================================
	//==========================================================================================
	//==========================================================================================
	public class CarPartCatalogDataElement : AMachListDataElement
	{
		int m_id;
		CarPartDisplay m_car_part;
		int m_purchase_cost;
		bool m_can_afford;
		int m_comparison_performance;
		int m_comparison_durability;
		float m_part_discount;
		int m_savings_amount;
		
		/// <summary>
		/// The flags must be passed explicitly, because this class has no constructor that defaults
		/// them.
		/// </summary>
		public CarPartCatalogDataElement(int id, CarPartDisplay car_part, int purchase_cost, bool can_afford, int comparison_performance, int comparison_durability, float part_discount, int savings_amount, 
										bool is_enabled, bool is_selectable, bool is_visible)
			: base(is_enabled, is_selectable, is_visible)
		{
			init(id, car_part, purchase_cost, can_afford, comparison_performance, comparison_durability, part_discount, savings_amount);
		}

		void init(int id, CarPartDisplay car_part, int purchase_cost, bool can_afford, int performance, int durability, float part_discount, int savings_amount)
		{
			m_id = id;
			m_car_part = car_part;
			m_purchase_cost = purchase_cost;
			m_can_afford = can_afford;
			m_comparison_performance = performance;
			m_comparison_durability = durability;
			m_part_discount = part_discount;
			m_savings_amount = savings_amount;
		}

		//---------Accessors---------
		
		public override string GetId()
		{
			// The id comes from the int id and not from the part itself.
			return m_id.ToString();
		}
		
		public override int GetInt()
		{
			// GetInt is the purchase cost, GetInt2 and GetInt3 are the comparison performance and
			// durability, GetInt4 is the savings and GetBool is affordability.
			return m_purchase_cost;
		}
		
		public override int GetInt2()
		{
			return m_comparison_performance;
		}
		public override int GetInt3()
		{
			return m_comparison_durability;
		}		
		public override float GetFloatValue()
		{		
			// Turns a fractional discount into a percentage, for example 0.25 becomes 25. The
			// value is returned unrounded.
			return (m_part_discount * 100f);
		}			
		public override int GetInt4()
		{
			return m_savings_amount;
		}		
		public override bool GetBool()
		{
			return m_can_afford;
		}
		public override DORNEMEX.GameState.CarPartDisplay GetCarPartDisplay()
		{
			return m_car_part;
		}
    }

    //==========================================================================================
    //==========================================================================================
    //==========================================================================================
    public class CarPartDataElement : AMachListDataElement
    {
        DORNEMEX.GameState.CarPartDisplay m_car_part;
        int m_repair_cost;
        bool m_is_used;

        public CarPartDataElement(DORNEMEX.GameState.CarPartDisplay car_part, int repair_cost, bool is_enabled, bool is_selectable, bool is_visible)
                    : base(is_enabled, is_selectable, is_visible)
        {
            // This form marks the part as not used, so GetBool returns false.
            init(car_part, repair_cost, false);
        }
        public CarPartDataElement(DORNEMEX.GameState.CarPartDisplay car_part, int repair_cost, bool is_used, bool is_enabled, bool is_selectable, bool is_visible)
            : base(is_enabled, is_selectable, is_visible)
        {
            init(car_part, repair_cost, is_used);
        }

        void init(DORNEMEX.GameState.CarPartDisplay car_part, int repair_cost,  bool is_used)
        {
            m_car_part = car_part;                  
            m_repair_cost = repair_cost;            
            m_is_used = is_used;            
        }

        //---------Accessors---------			
        public override bool GetBool()
        {
            return m_is_used;
        }

        public override string GetId()
        {
            // The id comes from the part's own id, so m_car_part must be set before GetId is
            // called.
            return m_car_part.id.ToString();
        }

        public override int GetInt()
        {
            return m_repair_cost;
        }

        public override DORNEMEX.GameState.CarPartDisplay GetCarPartDisplay()
        {
            return m_car_part;
        }
    }

	//==========================================================================================
	//==========================================================================================
	//==========================================================================================
	public class ChallengeSourceDataElement : AMachListDataElement
	{
		string m_challenge_title;
		Sprite m_challenge_image;
		bool m_isDLC;
		int m_challenges_completed;
		int m_challenges_total;
		
		public ChallengeSourceDataElement(string title, UnityEngine.Sprite image, bool _bool, int completed, int total)
		{
			// The bool is stored as the DLC flag that GetBool returns.
			init(title, image, _bool, completed, total);
		}

		public ChallengeSourceDataElement(string title, UnityEngine.Sprite image, bool _bool, int completed, int total, bool is_enabled, bool is_selectable, bool is_visible)
			: base(is_enabled, is_selectable, is_visible)
		{
			init(title, image, _bool, completed, total);
		}
		
		void init(string title, UnityEngine.Sprite image, bool _bool, int completed, int total)
		{
			m_challenge_title = title;
			m_challenge_image = image;
			m_isDLC = _bool;
			m_challenges_completed = completed;
			m_challenges_total = total;
		}
		
		public override string GetId()
		{
			// The id includes progress, for example "Night Race.3.10", so it changes when the
			// completed count changes.
			return string.Format("{0}.{1}.{2}", m_challenge_title, m_challenges_completed, m_challenges_total);
		}
		
		public override string GetTitle()
		{
			return m_challenge_title;
		}
		
		public override Sprite GetImage()
		{
			return m_challenge_image;
		}
		
		public override bool GetBool()
		{
			return m_isDLC;
		}
		
		public override int GetInt()
		{
			return m_challenges_completed;
		}
		
		public override int GetInt2()
		{
			return m_challenges_total;
		}
	}

    //==========================================================================================
    //==========================================================================================
    //==========================================================================================
    public class ChassisCardDataElement : AMachListDataElement
    {
        string m_title;
        Sprite m_image;
        int m_engine_stat;
        int m_aero_stat;
        int m_suspension_stat;
        int m_engine_mod;
        int m_aero_mod;
        int m_susp_mod;
        bool m_track_match;
        int m_bay_number;

        public ChassisCardDataElement(string title, UnityEngine.Sprite image, int engine_stat, int aero_stat, int susp_stat, int engine_mod, int aero_mod, int susp_mod, bool track_match, int bay_number, bool is_enabled, bool is_selectable, bool is_visible)
			: base(is_enabled, is_selectable, is_visible)
		{
			init(title, image, engine_stat, aero_stat, susp_stat, engine_mod, aero_mod, susp_mod, track_match, bay_number);
		}

        void init(string title, UnityEngine.Sprite image, int engine, int aero, int susp, int engine_mod, int aero_mod, int susp_mod, bool match, int bay_number)
		{
			m_title = title;
			m_image = image;
            m_engine_stat = engine;
            m_aero_stat = aero;
            m_suspension_stat = susp;
            m_engine_mod = engine_mod;
            m_aero_mod = aero_mod;
            m_susp_mod = susp_mod;
            m_track_match = match;
            m_bay_number = bay_number;
		}

        public override string GetId()
        {
            // The id pairs each stat with its modifier: the title, engine and engine mod, aero and
            // aero mod, then suspension and suspension mod.
            return string.Format("{0}.{1}.{2}.{3}.{4}.{5}.{6}", m_title, m_engine_stat, m_engine_mod, m_aero_stat, m_aero_mod, m_suspension_stat, m_susp_mod);
        }

        public override string GetTitle()
        {
            return this.m_title;
        }

        public override Sprite GetImage()
        {
            return this.m_image;
        }

        public override int GetInt()
        {
            // GetInt to GetInt3 are the base stats, GetInt4 to GetInt6 are their modifiers in the
            // same engine, aero and suspension order, and GetInt7 is the bay number.
            return m_engine_stat;
        }
        public override int GetInt2()
        {
            return m_aero_stat;
        }
        public override int GetInt3()
        {
            return m_suspension_stat;
        }
        public override int GetInt4()
        {
            return m_engine_mod;
        }
        public override int GetInt5()
        {
            return m_aero_mod;
        }
        public override int GetInt6()
        {
            return m_susp_mod;
        }
        public override int GetInt7()
        {
            return m_bay_number;
        }

        public override bool GetBool()
        {
            return m_track_match;
        }
    }

    //==========================================================================================
    //==========================================================================================
    //==========================================================================================
    public class ChassisSlotListDataElement : AMachListDataElement
    {
        int m_type_index;
        int m_max_limit;
        int m_base_amount;
        int m_final_amount;
        bool m_at_max;

        DORNEMEX.GameState.CarPartDisplay m_installed_car_part;

        public ChassisSlotListDataElement(int type_index, int max_limit, int base_amount)
        {
             // With no installed part the final amount equals the base, and at-max compares the
             // base with the limit, for example base 5 and limit 5 give true.
             init(type_index, max_limit, base_amount, base_amount, (base_amount >= max_limit), null);
        }

        public ChassisSlotListDataElement(int type_index, int max_limit, int base_amount, int final_amount, DORNEMEX.GameState.CarPartDisplay installed_car_part)
        {
            // Here at-max compares the final amount, not the base, with the limit. For example,
            // base 3, final 5 and limit 5 give true.
            init(type_index, max_limit, base_amount, final_amount, (final_amount >= max_limit), installed_car_part);
        }

        void init(int type, int max, int base_amount, int final, bool at_max, DORNEMEX.GameState.CarPartDisplay car_part)
        {
            m_type_index = type;
            m_max_limit = max;
            m_base_amount = base_amount;
            m_final_amount = final;
            m_at_max = at_max;
            m_installed_car_part = car_part;
        }
        public override string GetId()
        {
            return m_type_index.ToString();
        }
        public override int GetInt()
        {
            return m_type_index;
        }
        public override int GetInt2()
        {
            return m_max_limit;
        }
        public override int GetInt3()
        {
            return m_base_amount;
        }

        public override int GetInt4()
        {
            // An installed part whose work is complete returns the base amount, and every other
            // case, including no part, returns the final amount. For example, with base 3 and
            // final 5, this returns 3 after completion and 5 while work is pending.
            if (m_installed_car_part != null)
            {
                if (m_installed_car_part.workComplete == true)
                {
                    return m_base_amount;
                }
                else {
                    return m_final_amount;
                }
            }
            return m_final_amount;
        }
        public override bool GetBool()
        {
            // Set once at construction, so it does not follow later changes to the installed
            // part's work state.
            return m_at_max;
        }

        public override DORNEMEX.GameState.CarPartDisplay GetCarPartDisplay()
        {
            // Null when the three-argument constructor was used.
            return m_installed_car_part;
        }
    }
}
