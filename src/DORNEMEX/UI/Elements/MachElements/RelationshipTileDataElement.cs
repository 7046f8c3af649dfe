/*
 * Stores a driver's name, head shot, car-number sprite and relation score for a relationship tile.
 * The longer constructor also passes enabled, selectable and visible flags to the base class.
 */
using UnityEngine;
using DORNEMEX.GameState;

namespace DORNEMEX.UI.Elements.MachElements
{
	public class RelationshipTileDataElement : AMachListDataElement
	{
		private Sprite m_car_num;
		private Sprite m_head_shot;
		private string m_driver_name;
		private int m_relation_score;

		public RelationshipTileDataElement(string driver_name,
		                                   Sprite head_shot,
		                                   Sprite car_num,
		                                   int relation_score)
		{
			m_head_shot = head_shot;
			m_car_num = car_num;
			m_driver_name = driver_name;
			m_relation_score = relation_score;
		}

		public RelationshipTileDataElement(string driver_name,
		                                   Sprite head_shot,
		                                   Sprite car_num,
		                                   int relation_score,
		                                   bool is_enabled,
		                                   bool is_selectable,
		                                   bool is_visible) :
		base(is_enabled,
		     is_selectable,
		     is_visible)
		{
			m_head_shot = head_shot;
			m_car_num = car_num;
			m_driver_name = driver_name;
			m_relation_score = relation_score;
		}

		/// <summary>
		/// Name and score are concatenated, so "Racer" with score 75 gives "Racer75". A different
		/// score therefore gives a different id.
		/// </summary>
		public override string GetId()
		{
			return m_driver_name + m_relation_score;
		}

		public override string GetTitle()
		{
			return m_driver_name;
		}

		/// <summary>
		/// Slot one is the head shot and slot two the car number. GetInt returns the relation
		/// score.
		/// </summary>
		public override UnityEngine.Sprite GetImage()
		{
			return m_head_shot;
		}

		public override Sprite GetImage2()
		{
			return m_car_num;
		}

		public override int GetInt()
		{
			return m_relation_score;
		}

	} // RelationshipTileDataElement
} // DORNEMEX
