/*
 * Moves and resizes a front bar inside a back bar to show the visible range of a scrolled list,
 * easing toward target values each frame. Only the vertical direction computes targets.
 */
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements {
	public class MachListScrollBar : MonoBehaviour {
		private enum Directions {
			Vertical,
			Horizontal
		}

		[SerializeField]
		private CanvasGroup m_canvas_group;

		[SerializeField]
		private RectTransform m_front_bar = null;

		[SerializeField]
		private RectTransform m_back_bar = null;

		[SerializeField]
		private Directions m_direction = Directions.Vertical;

		private Vector2 pos_goal = Vector2.zero;
		private Vector2 size_delta_goal = Vector2.zero;

		/// <summary>
		/// Percents are fractions of the back bar's height. For example, height 400 with low 0.25
		/// and high 0.75 gives a y position of -100 and a height of 300 - 100 = 200.
		/// </summary>
		public void setSliderPos( float low_end_percent, float high_end_percent ) {

			if( m_direction == Directions.Vertical ) {
				pos_goal = new Vector2( m_front_bar.anchoredPosition.x, -m_back_bar.sizeDelta.y * low_end_percent );
				size_delta_goal = new Vector2( m_front_bar.sizeDelta.x, ( m_back_bar.sizeDelta.y * high_end_percent ) - Mathf.Abs( pos_goal.y ) );
			}
		}

		public void setVisible( bool visible ) {
			m_canvas_group.alpha = visible ? 1f : 0f;
		}

		private void Update() {
			// A zero size goal means no target has been set yet, so the bar is left alone.
			// Otherwise it moves 20% of the remaining distance each frame.
			if( size_delta_goal != Vector2.zero ) {
				m_front_bar.anchoredPosition = Vector2.Lerp( m_front_bar.anchoredPosition, pos_goal, 0.2f );
				m_front_bar.sizeDelta = Vector2.Lerp( m_front_bar.sizeDelta, size_delta_goal, 0.2f );
			}
		}

	}
}
