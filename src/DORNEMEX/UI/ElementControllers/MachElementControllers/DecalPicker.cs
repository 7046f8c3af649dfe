/*
 * Drives a decal picker popup made of one large and two small vertical lists that move together.
 * Init builds the decal name table, clones one slot per row into each list, and measures a row
 * pitch from slot height plus layout spacing; it has to run before ChangeDecalSets, Show or the
 * Select methods. ChangeDecalSets, which Show calls, rebuilds m_our_decals from the texture
 * builder's current set, finds the row matching the given sprite, and hands the same list and
 * selected id to all three menu controllers. SelectUp and SelectDown move the three controllers in
 * step and, when the selection changes, set shared scroll offsets that scroll_list_anim eases
 * toward zero during a short decoration sequence. GetSelectedPayload maps the selected id string
 * back to its row.
 */
namespace DORNEMEX.UI.ElementControllers.MachElementControllers
{
    using DORNEMEX.Types;
    using DORNEMEX.UI.Elements.MachElements;
    using DORNEMEX.UI.PaintKitTextureBuilder;
    using DORNEMEX.UI.Screens.Common_PaintKit;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

	/// <summary>
	/// Selection state is read from the large controller alone; the two small controllers are
	/// initialized and stepped alongside it but never queried.
	/// </summary>
	public class DecalPicker : MonoBehaviour
	{
        /// <summary>
        /// The large controller is the one asked for the current id, the wrap checks and the
        /// selectable count, so GetSelected and GetSelectedPayload reflect its state.
        /// </summary>
        [SerializeField] DecalPickerVerticalMenuController m_large_decal_picker_controller = null;
        [SerializeField] DecalPickerVerticalMenuController m_small_above_decal_picker_controller = null;
        [SerializeField] DecalPickerVerticalMenuController m_small_below_decal_picker_controller = null;
        /// <summary>
        /// Prefab rows cloned in Init; each prefab's RectTransform height plus its attach point's
        /// VerticalLayoutGroup spacing gives the row pitch used for scrolling.
        /// </summary>
        [SerializeField] GameObject m_large_decal_slot_to_dupe = null;
        [SerializeField] GameObject m_small_decal_slot_to_dupe = null;
        /// <summary>
        /// Parents for the cloned rows. The large and small-above attach points need a
        /// VerticalLayoutGroup because Init reads its spacing, and the small-above spacing also
        /// sets the pitch for the small-below list.
        /// </summary>
        [SerializeField] GameObject m_large_attach_point = null;
        [SerializeField] GameObject m_small_above_attach_point = null;
        [SerializeField] GameObject m_small_below_attach_point = null;
        [SerializeField] GameObject[] m_things_that_slide_to_selected_item = null; // this moves up and down to always point at the selected decal
        /// <summary>
        /// Each gets MachStyleSupplier.verticalListWrapperSelectedBg as its sprite during Init.
        /// </summary>
        [SerializeField] Image[] m_things_that_need_background_texture = null;
        /// <summary>
        /// Played through the reveal and hide state names by Show and HideDecals.
        /// </summary>
        [SerializeField] Animator m_anim = null;
        /// <summary>
        /// scroll_list_anim rewrites anchoredPosition.y of these on each call; small lists use
        /// small_scroll_amount and large lists use large_scroll_amount.
        /// </summary>
        [SerializeField] RectTransform[] m_small_scroll_lists = null;
        [SerializeField] RectTransform[] m_large_scroll_lists = null;

		/// <summary>
		/// Signed starting offsets for the scroll in progress, set by SelectUp or SelectDown just
		/// before a sequence is played and read by scroll_list_anim on each call; both sequences
		/// share them.
		/// </summary>
		float small_scroll_amount;
        float large_scroll_amount;
        /// <summary>
        /// One row's height plus layout spacing, in anchoredPosition units, measured once in Init;
        /// for example a 60-tall slot with spacing 8 gives 68.
        /// </summary>
        float SMALL_LIST_SCROLL_AMT;
        float BIG_LIST_SCROLL_AMT;
        /// <summary>
        /// Both durations are .125, so a wrap jump across the whole list takes as long as a one-row
        /// step and covers its larger distance proportionally faster.
        /// </summary>
        const float ONE_ITEM_TIME_TO_SCROLL = .125f;
        const float FULL_LIST_TIME_TO_SCROLL = .125f;

		/// <summary>
		/// Passed to the animator wrappers and sequences so the reveal and hide states cannot be
		/// skipped and each scroll sequence plays once.
		/// </summary>
		const bool NOT_SKIPPABLE = false;
		const bool NOT_LOOPING = false;
		const string ANIM_STATE_REVEAL_DECALS = "DecalPicker_Show";
        const string ANIM_STATE_HIDE_DECALS = "DecalPicker_Hide";

        /// <summary>
        /// Stored by Init and used for every transition and decoration this picker plays, including
        /// the controller setup in ChangeDecalSets.
        /// </summary>
        DORNEMEXAnimationSystem m_anim_system;
        /// <summary>
        /// Two separate sequence objects wrapping the same scroll_list_anim callback, so the Select
        /// methods can stop whichever is running before starting the next.
        /// </summary>
        DORNEMEXAnimSequence one_item_scroll_anim;
        DORNEMEXAnimSequence full_list_scroll_anim;

        /// <summary>
        /// Display names keyed by sprite finder data, filled by create_decal_names and searched by
        /// GetDecalName.
        /// </summary>
        Dictionary<PaintKitCarTextureBuilder.SpriteFinderData, string> m_decal_names;
        /// <summary>
        /// Number of rows after the leading blank row, derived from the largest idx_in_set in
        /// m_decal_names; both m_our_decals and each list's slot count are this value plus one.
        /// </summary>
        int m_largest_decal_list;


        /// <summary>
        /// Rows shared by the three controllers: index 0 is the blank row with id "-1", and the row
        /// with id n sits at index n + 1.
        /// </summary>
        List<MachDecalListDataElement> m_our_decals = new List<MachDecalListDataElement>();


        /// <summary>
        /// Rebuilds m_our_decals and returns the id of the row whose sprite finder data matches
        /// our_sprite_picker, or -1 when the picker has no data or a negative asset bundle index.
        /// Rows past the current set's decal total become unnamed placeholders so the list length
        /// stays m_largest_decal_list + 1, matching the slots Init cloned.
        /// </summary>
        public int get_decals_ready( PaintKitSpriteChooserData our_sprite_picker )
        {

			// Stays 0, the first decal of the set, when the picker holds valid data that matches
			// no row.
			int cur_sel_item_id = 0;

            if ( our_sprite_picker.sfd == null || our_sprite_picker.sfd.asset_bundle_idx < 0)
            {
				cur_sel_item_id = -1;
			}
            // Cleared first because the list is reused across calls and its indices must begin at
            // the blank row.
            m_our_decals.Clear();

            // Runs from -1 so the blank row lands at index 0; for example m_largest_decal_list 30
            // with a 20-decal set gives ids 0..19 from the set, 20..29 as placeholders, and 31
            // rows in total.
            for ( int i = -1; i < m_largest_decal_list; i++)
            {
                // The row that a -1 result selects; it carries empty chooser data and an empty
                // name.
                if ( i == -1 )
                {
                    m_our_decals.Add( new MachDecalListDataElement(i.ToString(), string.Empty, new PaintKitSpriteChooserData()));
                    continue;
                }
                else if ( i >= DORNEMEX.Types.BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.GetTotalDecalsInSet())
                {
                    m_our_decals.Add(new MachDecalListDataElement(i.ToString(), string.Empty, new PaintKitSpriteChooserData()));
                    continue;
                }

                // GetDecalName reads m_decal_names, so create_decal_names must already have run
                // through Init.
                PaintKitSpriteChooserData decal_data = BaseMonoSingleton<PaintKitCarTextureBuilder, PaintKitCarTextureBuilder>.Instance.GetDecalFromCurrentSet( i );
                m_our_decals.Add(new MachDecalListDataElement(i.ToString(), GetDecalName( decal_data.sfd), decal_data));

                // A row matches when asset bundle index, index in set and set all agree; if
                // several match, the last one in the loop wins.
                if ( our_sprite_picker.sfd != null 
					&& our_sprite_picker.sfd.asset_bundle_idx == decal_data.sfd.asset_bundle_idx 
					&& our_sprite_picker.sfd.idx_in_set == decal_data.sfd.idx_in_set
					&& our_sprite_picker.sfd.set == decal_data.sfd.set
				)
                {
                    cur_sel_item_id = i;
                }
			}
            return cur_sel_item_id;
        }

        /// <summary>
        /// Eases both groups of lists from their scroll offset back to zero: amt starts at 1 when
        /// scroll_percent is 0 and reaches 0 at 1, then scales small_scroll_amount or
        /// large_scroll_amount.
        /// </summary>
        void scroll_list_anim(float scroll_percent)
        {
            // Uses the second half of SmoothStep, so motion starts fast and slows to a stop.
            // Worked values: scroll_percent 0 gives SmoothStep(0.5) = 0.5 and amt 1; 0.5 gives
            // SmoothStep(0.75) = 0.84375 and amt 0.3125; 1 gives amt 0.
            float amt = 2f - ((Mathf.SmoothStep(0f, 1f, scroll_percent * .5f + .5f)) * 2f);
            // Only y is replaced; x is read back from anchoredPosition and kept.
            for ( int iter = 0; iter < m_small_scroll_lists.Length; iter++ )
            {
                Vector2 pos = m_small_scroll_lists[iter].anchoredPosition;
                pos.y = amt * small_scroll_amount;
                m_small_scroll_lists[iter].anchoredPosition = pos;
			}
            for ( int iter = 0; iter < m_large_scroll_lists.Length; iter++ )
            {
                Vector2 pos = m_large_scroll_lists[iter].anchoredPosition;
                pos.y = amt * large_scroll_amount;
                m_large_scroll_lists[iter].anchoredPosition = pos;
            }
        }

        /// <summary>
        /// Fills the name table, then sets m_largest_decal_list from its keys; Init depends on both
        /// results for slot counts and row names.
        /// </summary>
        void create_decal_names()
        {
            // A fresh dictionary each call, so a repeated Init replaces the table rather than
            // adding on top of the old entries.
            m_decal_names = new Dictionary<PaintKitCarTextureBuilder.SpriteFinderData, string>();
            // Dictionary.Add throws if an equal key is already present, so any new entry needs a
            // key distinct from the existing ones under SpriteFinderData's equality.
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0, 0), "BooBoo" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0, 1), "BooBar" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0, 2), "BooBaz" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0, 3), "BooFoo" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0, 4), "BooFaz" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0, 5), "FazBoo" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0, 6), "BazBaz" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0, 7), "BazBar" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0, 8), "BazFoo" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0, 9), "BarBar" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,10), "FooFoo" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,11), "FarFar" );

            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,12), "Foo" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,13), "Baz" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,14), "Bar" );

            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,15), "BazBar" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,16), "Bazzy" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,17), "Fooey" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,18), "Barry" );

            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,19), "BarFooFar" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,20), "FooBazBar" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,21), "FazBooHar" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,22), "FooBarBaz" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,23), "BazBarFoo" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,24), "FooFar" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,25), "FarBaz" );

            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,26), "BazBar");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,27), "BarBar");

            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,28), "BazBaz");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,29), "FooFoo");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,30), "FooBar");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,31), "BarBazFoo");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,32), "FooBarBaz");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,33), "BazFooFar");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,34), "FooBazBar");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,35), "FooBaz");

            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,36), "BarBoo");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,37), "BooBar");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,38), "BooFar");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,39), "BooFaz");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,40), "FooFooFoo");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,41), "FooFooBar");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,42), "FooFazFoo");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,43), "BooBazBar");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,44), "BarBarBar");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,45), "BooBooBoo");
            m_decal_names.Add(new PaintKitCarTextureBuilder.SpriteFinderData(0, 0,46), "BazBazBaz");
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 0), "Flag 1 0" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 1), "Flag 1 1" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 2), "Flag 1 2" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 3), "Flag 1 3" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 4), "Flag 1 4" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 5), "Flag 1 5" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 6), "Flag 1 6" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 7), "Flag 1 7" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 8), "Flag 1 8" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 9), "Flag 1 9" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 10), "Flag 1 10"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 11), "Flag 1 11"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 12), "Flag 1 12"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 13), "Flag 1 13"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 14), "Flag 1 14"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 15), "Flag 1 15"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 16), "Flag 1 16"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 17), "Flag 1 17"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 18), "Flag 1 18"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 19), "Flag 1 19"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 20), "Flag 1 20"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 21), "Flag 1 21"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 22), "Flag 1 22"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 23), "Flag 1 23"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 24), "Flag 1 24"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 25), "Flag 1 25"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 26), "Flag 1 26"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 1, 27), "Flag 1 27"  );

            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 0), "Flag 2 0" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 1), "Flag 2 1" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 2), "Flag 2 2" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 3), "Flag 2 3" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 4), "Flag 2 4" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 5), "Flag 2 5" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 6), "Flag 2 6" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 7), "Flag 2 7" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 8), "Flag 2 8" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 9), "Flag 2 9" );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 10), "Flag 2 10"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 11), "Flag 2 11"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 12), "Flag 2 12"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 13), "Flag 2 13"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 14), "Flag 2 14"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 15), "Flag 2 15"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 16), "Flag 2 16"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 17), "Flag 2 17"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 18), "Flag 2 18"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 19), "Flag 2 19"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 20), "Flag 2 20"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 21), "Flag 2 21"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 22), "Flag 2 22"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 23), "Flag 2 23"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 24), "Flag 2 24"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 25), "Flag 2 25"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 26), "Flag 2 26"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(0, 2, 27), "Flag 2 27"  );

            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 0), "Quux Haulers"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 1), "Quux Haulers"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 2), "Zed Siblings Pies"  );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 3), "Haze"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 4), "Q&Z"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 5), "Keen Edge"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 6), "Quux Porting"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 7), "Quux Porting"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 8), "Quux Radios"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 9), "Zorvan"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,10), "Quux Shades"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,11), "Quux Charity"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,12), "Zed's Buggies"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,13), "Zed Arcworks"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,14), "Quux Seals"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,15), "Zed Rubber"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,16), "Zed Rubber"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,17), "Quux Prints"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,18), "Zed Streaming"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,19), "Quux Plating"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,20), "ZQ Rods"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,21), "Zed's Fast Parts"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,22), "Quux Motors"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,23), "QZX Sparks"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,24), "Zed Exhausts"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,25), "Quux Treads"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,26), "Quux Treads"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,27), "Zed Oil"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,28), "Zed Oil"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3,29), "Zed's Fast Parts"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 30), "Quux Treads"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 31), "Quux Torsion"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(1, 3, 32), "Zed Produce"   );


            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(14, 4, 0), "BazBazFoo.com"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(14, 4, 1), "Foo Foo Engines"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(14, 4, 2), "Baz Baz Engines"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(14, 4, 3), "BAZ Racing"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(14, 4, 4), "BazFoo Racewear.com"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(14, 4, 5), "Foo Bar Smoke House"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(14, 4, 6), "Bar Foo Auto Salvage"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(14, 4, 7), "Bar Bar Construction"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(14, 4, 8), "Foo Baz Bar Campground"   );
            m_decal_names.Add( new PaintKitCarTextureBuilder.SpriteFinderData(14, 4, 9), "FooFooFoo");

            // Calc the total size of our list
            m_largest_decal_list = -1;
            // Looks only at idx_in_set across every set and bundle, so the row count covers the
            // highest index found anywhere in the table.
            foreach( PaintKitCarTextureBuilder.SpriteFinderData key in m_decal_names.Keys  )
            {
                if ( key.idx_in_set > m_largest_decal_list )
                {
                    m_largest_decal_list = key.idx_in_set;
                }
            }

            // For example a largest idx_in_set of 46 becomes 47; a largest of 0 stays 0, and an
            // empty table leaves -1.
            if ( m_largest_decal_list > 0 ) { m_largest_decal_list++; } // we started at zero so we need to add one
        }

        /// <summary>
        /// One-time setup that stores the animation system, builds the two scroll sequences,
        /// measures row pitches, clones the row slots and applies the background sprite.
        /// </summary>
        public void Init( DORNEMEXAnimationSystem anim_system )
        {
            // Comes first because the slot loops below and later get_decals_ready calls use
            // m_largest_decal_list and m_decal_names.
            create_decal_names();

            m_anim_system = anim_system;

            // Each sequence is a single timed action that drives scroll_list_anim for its duration
            // and is built non-looping, so the lists settle once per move.
            List<IAnimatableSequenceBlock> action_list = new List<IAnimatableSequenceBlock>();
            action_list.Add( new DORNEMEXAnimSequenceActionOverTime(ONE_ITEM_TIME_TO_SCROLL, scroll_list_anim ) );
            one_item_scroll_anim = new DORNEMEXAnimSequence( action_list, NOT_LOOPING );


            List<IAnimatableSequenceBlock> action_list2 = new List<IAnimatableSequenceBlock>();
            action_list2.Add( new DORNEMEXAnimSequenceActionOverTime(FULL_LIST_TIME_TO_SCROLL, scroll_list_anim ) );
            full_list_scroll_anim = new DORNEMEXAnimSequence(action_list2, NOT_LOOPING);

            // Large pitch is the large prefab's sizeDelta.y plus the large attach point's spacing;
            // a 90-tall slot with spacing 10 gives 100 per row.
            RectTransform our_info = m_large_decal_slot_to_dupe.GetComponent<RectTransform>();
            VerticalLayoutGroup big_layout = m_large_attach_point.GetComponent<VerticalLayoutGroup>();
            BIG_LIST_SCROLL_AMT = our_info.sizeDelta.y + big_layout.spacing;

            RectTransform our_small_info = m_small_decal_slot_to_dupe.GetComponent<RectTransform>();
            // The small-above layout's spacing stands in for both small lists, so the small-above
            // and small-below attach points should share their spacing.
            VerticalLayoutGroup small_layout = m_small_above_attach_point.GetComponent<VerticalLayoutGroup>();
            SMALL_LIST_SCROLL_AMT = our_small_info.sizeDelta.y + small_layout.spacing;



            // m_largest_decal_list + 1 clones per list, one for every row get_decals_ready builds
            // including the blank row; 47 gives 48 slots in each of the three lists.
            for ( int iter = 0; iter < m_largest_decal_list + 1; iter++ )
            {
                GameObject go = GameObject.Instantiate( m_large_decal_slot_to_dupe ) as GameObject;
                // worldPositionStays false keeps the clone's local position, rotation and scale as
                // the prefab had them, letting the layout group place it.
                go.transform.SetParent(m_large_attach_point.transform, false);
            }

            for (int iter = 0; iter < m_largest_decal_list + 1; iter++)
            {
                GameObject go = GameObject.Instantiate(m_small_decal_slot_to_dupe) as GameObject;
                go.transform.SetParent(m_small_above_attach_point.transform, false);
            }
            for (int iter = 0; iter < m_largest_decal_list + 1; iter++)
            {
                GameObject go = GameObject.Instantiate(m_small_decal_slot_to_dupe) as GameObject;
                go.transform.SetParent(m_small_below_attach_point.transform, false);
            }

            // Applied once here; nothing later in this class changes these sprites.
            for ( int iter = 0; iter < m_things_that_need_background_texture.Length; iter++ )
            {
                m_things_that_need_background_texture[iter].sprite = MachStyleSupplier.verticalListWrapperSelectedBg;
            }
		}

        /// <summary>
        /// Refreshes the rows and selection for the given sprite and reinitializes the three
        /// controllers; offset_y is a world-space y that the marker objects move to.
        /// </summary>
        public void ChangeDecalSets( PaintKitSpriteChooserData our_sprite_picker, float offset_y, DORNEMEXAnimationSystem anim_system)
        {
            // Rebuilds m_our_decals before the controllers receive it, so they see rows for the
            // texture builder's current set.
            int selected_item = get_decals_ready( our_sprite_picker );


            // Writes transform.position, the world-space value, replacing y and keeping x and z.
            for ( int iter = 0; iter < m_things_that_slide_to_selected_item.Length; iter++ )
            {
                Vector3 pos = m_things_that_slide_to_selected_item[iter].transform.position;
                pos.y = offset_y; 
                m_things_that_slide_to_selected_item[iter].transform.position = pos;
            }

            // All three controllers get the same list instance and selected id string, which keeps
            // them aligned for the SelectUp and SelectDown calls that follow; the system passed is
            // the one stored by Init.
            m_large_decal_picker_controller.Initialize( m_our_decals, selected_item.ToString(), m_anim_system );
            m_small_above_decal_picker_controller.Initialize( m_our_decals, selected_item.ToString(), m_anim_system );
            m_small_below_decal_picker_controller.Initialize( m_our_decals, selected_item.ToString(), m_anim_system );
        }

        /// <summary>
        /// Coroutine that refreshes the rows, plays the action and popup sounds, then yields the
        /// reveal transition so the caller can wait on it.
        /// </summary>
        public IEnumerator Show(PaintKitSpriteChooserData our_sprite_picker, float offset_y)
        {
            // Done before the reveal so the lists already show the right rows and marker position
            // when they appear.
            ChangeDecalSets( our_sprite_picker, offset_y, m_anim_system );

            AudioSystem.DORNEMEXAudio.PlayUISound( AudioSystem.UISound.Action );
            AudioSystem.DORNEMEXAudio.PlayUISound( AudioSystem.UISound.PopupPresent );

            // Plays the reveal state on m_anim and cannot be skipped.
            DORNEMEXAnimator anim = new DORNEMEXAnimator(m_anim, ANIM_STATE_REVEAL_DECALS, NOT_SKIPPABLE);
			yield return m_anim_system.PlayTransition( anim, NOT_LOOPING );
		}

        /// <summary>
        /// Coroutine that plays Action when accept_sound is true or Back when false, then the
        /// popup-close sound, then yields the hide transition.
        /// </summary>
        public IEnumerator HideDecals(bool accept_sound)
        {
            if ( accept_sound )
            {
                AudioSystem.DORNEMEXAudio.PlayUISound( AudioSystem.UISound.Action );
            }
            else
            {
                AudioSystem.DORNEMEXAudio.PlayUISound( AudioSystem.UISound.Back );
            }

            // Played in both cases, after the accept or back sound.
            AudioSystem.DORNEMEXAudio.PlayUISound( AudioSystem.UISound.PopupUnpresent );

            DORNEMEXAnimator anim = new DORNEMEXAnimator(m_anim, ANIM_STATE_HIDE_DECALS, NOT_SKIPPABLE);
            yield return m_anim_system.PlayTransition( anim, NOT_LOOPING );
        }

        /// <summary>
        /// Stops a scroll sequence only when the animation system reports it as playing.
        /// </summary>
        void stop_if_playing_anim( DORNEMEXAnimSequence anim )
        {
            if ( m_anim_system.IsDecorationPlaying( anim ) )
            {
                m_anim_system.StopDecoration( anim );
            }
        }

        /// <summary>
        /// Moves all three lists up one row and starts a scroll only if the large controller's
        /// selection actually changed.
        /// </summary>
        public void SelectUp()
        {
            // Asked before moving, because after SelectUp the controller sits on the new row and
            // the check would refer to that row instead.
            bool wrap = m_large_decal_picker_controller.WillWrapOnUpAtThisValue();
            // Stops any scroll in flight so the new one starts from its own offset rather than
            // blending with the previous amounts.
            stop_if_playing_anim( one_item_scroll_anim );
            stop_if_playing_anim( full_list_scroll_anim );

            // Snapshot used below so a move that leaves the selection unchanged plays no scroll.
            string last_decal = m_large_decal_picker_controller.GetCurrentSelectedID();
            m_large_decal_picker_controller.SelectUp();
            m_small_above_decal_picker_controller.SelectUp();
            m_small_below_decal_picker_controller.SelectUp();

            if ( last_decal != m_large_decal_picker_controller.GetCurrentSelectedID() )
            {
                if ( wrap )
                {
                    // Wrap jump across the whole list: with 48 selectable rows and a large pitch
                    // of 100, large_scroll_amount is -47 * 100 = -4700, eased back to 0.
                    int elems_minus_one = m_large_decal_picker_controller.GetSelectableElementCount() - 1;
                    small_scroll_amount = -elems_minus_one * SMALL_LIST_SCROLL_AMT;
                    large_scroll_amount = -elems_minus_one * BIG_LIST_SCROLL_AMT;
                    m_anim_system.PlayDecoration( full_list_scroll_anim );
                }
                else
                {
                    // Normal step: the lists start one pitch up in y and ease down to 0.
                    small_scroll_amount = SMALL_LIST_SCROLL_AMT;
                    large_scroll_amount = BIG_LIST_SCROLL_AMT;
                    m_anim_system.PlayDecoration( one_item_scroll_anim );
                }
            }
        }

        /// <summary>
        /// Mirror of SelectUp with the offset signs reversed.
        /// </summary>
        public void SelectDown()
        {
            // Asked before moving, for the same reason as in SelectUp.
            bool wrap = m_large_decal_picker_controller.WillWrapOnDownAtThisValue();
            stop_if_playing_anim( one_item_scroll_anim );
            stop_if_playing_anim( full_list_scroll_anim );

            string last_decal = m_large_decal_picker_controller.GetCurrentSelectedID();
            m_large_decal_picker_controller.SelectDown();
            m_small_above_decal_picker_controller.SelectDown();
            m_small_below_decal_picker_controller.SelectDown();

            // Without a change in the large controller's id, no offsets are set and no scroll
            // plays.
            if ( last_decal != m_large_decal_picker_controller.GetCurrentSelectedID() )
            {
                if ( wrap )
                {
                    int elems_minus_one = m_large_decal_picker_controller.GetSelectableElementCount() - 1;
                    // Positive here because wrapping from the bottom jumps back to the top,
                    // opposite to the SelectUp wrap.
                    small_scroll_amount = elems_minus_one * SMALL_LIST_SCROLL_AMT;
                    large_scroll_amount = elems_minus_one * BIG_LIST_SCROLL_AMT;
                    m_anim_system.PlayDecoration( full_list_scroll_anim );
                }
                else
                {
                    // Normal step down: the lists start one pitch lower and ease up to 0.
                    small_scroll_amount = -SMALL_LIST_SCROLL_AMT;
                    large_scroll_amount = -BIG_LIST_SCROLL_AMT;
                    m_anim_system.PlayDecoration( one_item_scroll_anim );
                }
            }
		}

        /// <summary>
        /// Returns the large controller's id string, such as "-1" for the blank row or "5" for the
        /// sixth decal.
        /// </summary>
        public string GetSelected()
        {
            return m_large_decal_picker_controller.GetCurrentSelectedID();
        }

        /// <summary>
        /// Converts the selected id to its list index by adding one for the leading blank row; id
        /// "3" returns m_our_decals[4], and "-1" returns the blank row at index 0.
        /// </summary>
        public MachDecalListDataElement GetSelectedPayload()
        {
            // int.Parse throws a FormatException on a non-integer string; the ids are built from
            // i.ToString in get_decals_ready.
            int cur_decal = int.Parse(GetSelected()) + 1;
            return m_our_decals[cur_decal];
        }
        /// <summary>
        /// Linear scan comparing with sfd.IsEqual, so lookup goes through IsEqual rather than the
        /// dictionary's own key hashing.
        /// </summary>
        public string GetDecalName(PaintKitCarTextureBuilder.SpriteFinderData sfd)
        {
            foreach ( var item in m_decal_names )
            {
                if (sfd.IsEqual(item.Key))
                {
                    return item.Value;
                }
            }
            // Empty when no key matches, which leaves that row without a display name.
            return string.Empty;
        }
    }
}
