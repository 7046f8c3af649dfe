using DORNEMEX.AudioSystem;
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;

namespace DORNEMEX.UI.MusicCredits
{
	public class MusicCreditPanel : MonoBehaviour
	{
		public TextMeshProUGUI Track;
		public TextMeshProUGUI Artist;
	};

	/// <summary>
	/// Scrolls the sorted song list upward without end by filling the grid with two copies and
	/// jumping back to the start once the first copy has scrolled past.
	/// </summary>
	public class MusicCreditsPopulator : MonoBehaviour
	{
		[SerializeField]
		private MusicCreditPanel m_panel_prefab;

		private RectTransform m_our_rect_t;
		private float m_offset_amt;
		private float m_cur_offset;
		private float m_loop_start_pos;
		private float m_loop_end_pos;


		private void Start()
		{
			m_our_rect_t = GetComponent< RectTransform >();

			add_song_titles();

			// compute info needed to loop
			var grid = GetComponent<UnityEngine.UI.GridLayoutGroup>();
			// Height of one row, cell plus spacing.
			var cell_size = grid.cellSize.y + grid.spacing.y;
			int num_blanks_to_add = 2;
			// An odd child count gets an extra blank so the count is even and the list splits
			// evenly into two halves.
			if (transform.childCount % 2 == 1) // need additional blank to avoid track in the middle
			{
				++num_blanks_to_add;
			}
			for (int i = 0; i < num_blanks_to_add; ++i)
			{
				add_blank_song();
			}

			// m_offset_amt accounts for blanks added
			m_offset_amt = (transform.childCount/2) * cell_size;

			// m_our_rect_t should just be at the position of the last blank 'item'
			m_loop_start_pos = 0;
			m_loop_end_pos = m_offset_amt;
			m_cur_offset = m_loop_start_pos;
			var tmp_pos = m_our_rect_t.localPosition;
			tmp_pos.y = m_cur_offset;
			m_our_rect_t.localPosition = tmp_pos;

			// just lets go through this all twice shall we?
			add_song_titles();
		}

		void Update()
		{
			// Scrolls at 30 units per second.
			m_cur_offset += Time.deltaTime * 30;
			if (m_cur_offset > m_loop_end_pos)
			{
				m_cur_offset = m_loop_start_pos;
			}

			Vector3 tmp_pos = m_our_rect_t.localPosition;
			tmp_pos.y = m_cur_offset;
			m_our_rect_t.localPosition = tmp_pos;
		}

		void add_blank_song()
		{
			var panel = GameObject.Instantiate<MusicCreditPanel>(m_panel_prefab);
			panel.transform.SetParent(transform, false);
			panel.Track.text = string.Empty;
			panel.Artist.text = string.Empty;
		}

		void add_song_titles()
		{
			// i need info from audio system
			List<DORNEMEXMusicPlayer.MusicInfo> music_info = DORNEMEXAudio.musicPlayer.GetMusicInfo();
			
			// sort it by name somehoo
			music_info.Sort(delegate(DORNEMEXMusicPlayer.MusicInfo a, DORNEMEXMusicPlayer.MusicInfo b)
			{
				return a.song_title.CompareTo(b.song_title);
			});

			// toss it all on screen
			music_info.ForEach(delegate(DORNEMEXMusicPlayer.MusicInfo info)
			{
				var panel = GameObject.Instantiate<MusicCreditPanel>(m_panel_prefab);
				panel.transform.SetParent(transform, false);
				panel.Track.text = info.song_title;
				panel.Track.color = MachStyleSupplier.verticalListTextColor;

				panel.Artist.text = info.artist;
				panel.Artist.color = MachStyleSupplier.verticalListTextColor;
				if (String.IsNullOrEmpty(info.album_title) == false)
				{
					panel.Artist.text += " - " + info.album_title;
				}
			});
		}
	}

} // namespace DORNEMEX.UI.MusicCredits
