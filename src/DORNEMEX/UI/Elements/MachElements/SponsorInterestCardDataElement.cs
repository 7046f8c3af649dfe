/*
 * Holds one sponsor interest card and maps it onto the numbered list-element getters. The card has
 * a logo, a brand logo, money values, a requirement description and three status flags. The single
 * constructor forwards every value to init unchanged, so nothing is derived or checked. GetTitle
 * is not overridden here.
 */
using UnityEngine;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class SponsorInterestCardDataElement : AMachListDataElement
    {
        private string m_id;
        private Sprite m_image;
        private int m_per_race;
        private int m_sign_bonus;
        private int m_discount;
        private Sprite m_brand_logo;
        private bool m_is_current;
        private bool m_is_achieved;
        private string m_requirement_description;
        private bool m_opportunity_has_passed;

        public SponsorInterestCardDataElement(string id,
		                              Sprite logo,
		                              int per_race,
		                              int sign_bonus,
                                      int discount,
                                      Sprite brand_logo,
                                      bool is_current,
                                      bool is_achieved,
                                      string requirement_description,
                                      bool opportunity_has_passed)
        {
            init(id,
                 logo,
                 per_race,
                 sign_bonus,
                 discount,
                 brand_logo,
                 is_current,
                 is_achieved,
                 requirement_description,
                 opportunity_has_passed);
        }

        private void init(string id,
		                  Sprite logo,
		                  int per_race,
		                  int sign_bonus,
                          int discount,
                          Sprite brand_logo,
                          bool is_current,
                          bool is_achieved,
                          string requirement_description,
                          bool opp_has_passed)
        {
            m_id = id;
            m_image = logo;
            m_per_race = per_race;
            m_sign_bonus = sign_bonus;
            m_discount = discount;
            m_brand_logo = brand_logo;
            m_is_current = is_current;
            m_is_achieved = is_achieved;
            m_requirement_description = requirement_description;
            m_opportunity_has_passed = opp_has_passed;
        }

        /// <summary>
        /// The id is the caller's string as given, not built from other values.
        /// </summary>
        public override string GetId()
        {
            return m_id;
        }

        public override Sprite GetImage()
		{
			return m_image;
		}
		public override Sprite GetImage2()
        {
            return m_brand_logo;
        }
		public override int GetInt()
        {
            return m_per_race;
        }

		public override int GetInt2()
        {
            return m_sign_bonus;
        }

		/// <summary>
		/// Unlike the sponsor card, the discount here is an integer and comes back through GetInt3.
		/// Per-race pay is in GetInt and the signing bonus in GetInt2.
		/// </summary>
		public override int GetInt3()
        {
            return m_discount;
        }
        
        /// <summary>
        /// The three flags map in order: GetBool is current, GetBool2 is achieved and GetBool3 is
        /// opportunity passed. Callers must read them in the same slot order.
        /// </summary>
        public override bool GetBool()
        {
            return m_is_current;
        }
        
        public override bool GetBool2()
        {
            return m_is_achieved;
        }
        
        public override bool GetBool3()
        {
            return m_opportunity_has_passed;
        }
        
        /// <summary>
        /// The requirement text is exposed as the subheading.
        /// </summary>
        public override string GetSubHeading()
        {
            return m_requirement_description;
        }
    } // SponsorInterestCardDataElement
} // DORNEMEX
