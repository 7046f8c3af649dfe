/*
 * Packs one sponsor offer into the list-element getters: title, logo, manufacturer image, per-race
 * pay, signing bonus and a fractional discount. The constructor forwards everything to init
 * unchanged.
 */
using UnityEngine;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class SponsorCardDataElement : AMachListDataElement
	{
		private string m_title;
		private Sprite m_image;
        private Sprite m_manufacturer_image;
		private int m_per_race;
		private int m_sign_bonus;
        private float m_discount;

        public SponsorCardDataElement(string title,
		                              Sprite logo,
		                              int per_race,
		                              int sign_bonus,
                                      float discount,
                                      Sprite manufacturer_image)
		{
			init(title,
			     logo,
			     per_race,
			     sign_bonus,
                 discount,
                 manufacturer_image);
		}

        private void init(string title,
		                  Sprite logo,
		                  int per_race,
		                  int sign_bonus,
                          float discount,
                          Sprite manufacturer_image)
		{
			m_title = title;
			m_image = logo;
			m_per_race = per_race;
			m_sign_bonus = sign_bonus;
			m_discount = discount;
            m_manufacturer_image = manufacturer_image;
		}

        /// <summary>
        /// The title is both id and heading, so two offers with the same title share an id.
        /// </summary>
        public override string GetId()
		{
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

		public override Sprite GetImage2()
		{
			return m_manufacturer_image;
		}

		/// <summary>
		/// GetInt is the per-race amount and GetInt2 the signing bonus. The discount comes back as
		/// a float through GetFloatValue.
		/// </summary>
		public override int GetInt()
		{
			return m_per_race;
		}

		public override int GetInt2()
		{
			return m_sign_bonus;
		}

		public override float GetFloatValue()
		{
			return m_discount;
		}

	} // SponsorCardDataElement
} // DORNEMEX
