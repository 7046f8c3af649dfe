/*
 * Inspector-assigned references for one car's decal layout: car model, league, six secondary
 * sprite renderers and the sprites used for the car number.
 */
using UnityEngine;

namespace DORNEMEX
{
	class DecalSet : MonoBehaviour
	{
		[SerializeField]
		public CarManager.CarModel	m_car_model;
		[SerializeField]
		public LeagueType			m_league;
		[SerializeField]
		public SpriteRenderer 		m_secondary_rect_1;
		[SerializeField]
		public SpriteRenderer 		m_secondary_rect_2;
		[SerializeField]
		public SpriteRenderer 		m_secondary_rect_3l;
		[SerializeField]
		public SpriteRenderer 		m_secondary_rect_3r;
		[SerializeField]
		public SpriteRenderer 		m_secondary_rect_4l;
		[SerializeField]
		public SpriteRenderer 		m_secondary_rect_4r;
		[SerializeField]
		public SpriteRenderer[]		m_number_sprites;
	}
}
