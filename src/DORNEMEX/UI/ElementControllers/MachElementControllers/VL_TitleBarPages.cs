using DORNEMEX;
using DORNEMEX.AudioSystem;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.ElementControllers.MachElementControllers {

    /// <summary>
    /// This class is meant to allow scripted changes in the title bar category displays
    /// as well as the associated pagination: each page has its own title, selectable options and category labels,
    /// and only the current page's entries are shown in the vertical list.
    /// </summary>
    public class VL_TitleBarPages : MonoBehaviour {

        // This class handles the animations for switching selectables in and out of the vertical list when a new page is activated.
        //  It is also responsible for deactivating selectables when they're not visible.

        // This is an individual page to display
        public class PageDisplayInfo {

            /// <summary>
            /// Disabled pages are skipped when paging and get no indicator dot.
            /// </summary>
            public bool enabled;

            public string title_bar_text;

            public List<string> categories;  // category labels displayed with this page

            public List<string> options;     // selectable options displayed with this page

            /// <summary>
            /// The arrays are copied into new lists, so later changes to the arrays do not affect
            /// the page. Both arrays must be non-null.
            /// </summary>
            public PageDisplayInfo(bool page_enabled, string page_title, string[] page_options, string[] page_categories) {
                enabled = page_enabled;
                title_bar_text = page_title;
                options = new List<string>(page_options);
                categories = new List<string>(page_categories);
            }
        }

        [SerializeField]
        private TextMeshProUGUI m_category_text;

        [SerializeField]
        private Image[] m_category_dots;

        [SerializeField]
        private GameObject[] m_no_pages_objects_to_hide;

        [SerializeField]
        private Animator paging_mask;

        DORNEMEXAnimationSystem m_anim_system;
        MachBasicVerticalListController m_list_controller;
        Animator m_menu_controller_anim;
        int page_idx;
        List<PageDisplayInfo> m_pages = new List<PageDisplayInfo>();

        #region Helper Functions
        // Show an image dot on the selector line for each enabled page
        void set_total_dots(int total_dots) {
            // Dot i mirrors page i: it is shown only if that page exists and is enabled. Dots past
            // the page count are hidden.
            for (int i = 0; i < m_category_dots.Length; i++) {
                bool should_be_active = i < m_pages.Count && m_pages[i].enabled;
                m_category_dots[i].gameObject.SetActive(should_be_active);
            }
        }

        // Set which image option to show as active on the selectors line
        void set_active_dot(int active_dot) {
            for (int i = 0; i < m_category_dots.Length; i++) {
                var dot_canvas_group = m_category_dots[i].gameObject.GetComponent<CanvasGroup>();
                if (i == active_dot) {
                    m_category_dots[i].enabled = true;
                    // The active dot is tilted 5 degrees left or right at random. Mathf.Sign never
                    // returns 0, so the tilt is never zero. Inactive dots are reset flat at half
                    // alpha. The CanvasGroup is optional.
                    m_category_dots[i].rectTransform.localEulerAngles = new Vector3(0, 0, Mathf.Sign(UnityEngine.Random.Range(-1f,1f)) * 5.0f);
                    if (dot_canvas_group != null) { 
                        dot_canvas_group.alpha = 1f;
                    }
                }
                else {
                    m_category_dots[i].enabled = false;
                    m_category_dots[i].rectTransform.localEulerAngles = Vector3.zero;
                    if (dot_canvas_group != null) {
                        dot_canvas_group.alpha = .5f;
                    }
                }
            }
        }

        // Switch the text displayed as the category on the titlebar
        public void set_category_title(string new_title) {
            m_category_text.text = new_title;
        }

        // Hide an entry and make it unselectable without recalculating the list's bounds.
        void set_as_hidden_without_adjusting_window(string id) {
            // Bounds are left as they are while hiding, because show_list resets the list position
            // afterwards.
            m_list_controller.SetIsEnabledById(id, false);
            m_list_controller.SetIsSelectableByIdWithoutRedoingBounds(id, false);
            m_list_controller.SetIsVisibleById(id, false);
        }

        // State for category labels: visible but not selectable.
        void set_as_visible_but_not_selectable(string id) {
            m_list_controller.SetIsEnabledById(id, true);
            m_list_controller.SetIsSelectableById(id, false);
            m_list_controller.SetIsVisibleById(id, true);
        }

        // State for options that should be visible and selectable.
        void set_as_visible(string id) {
            m_list_controller.SetIsEnabledById(id, true);
            m_list_controller.SetIsSelectableById(id, true);
            m_list_controller.SetIsVisibleById(id, true);
        }

        // Hide each option in the list, except the given one.
        void hide_list(List<string> list_options, string except_this) {
            for (int i = 0; i < list_options.Count; i++) {
                if (list_options[i] != except_this) {
                    set_as_hidden_without_adjusting_window(list_options[i]);
                }
            }
        }

        // Show and select the first selectable option of the list.
        void select_top_selectable(List<string> selectable_list_options) {
            // If no option is selectable, falls back to index 0 and makes it selectable. The list
            // must not be empty.
            int top_selectable = 0; // index of the first selectable option
            for ( int i=0; i<selectable_list_options.Count; ++i) {
                if (m_list_controller.GetIsSelectableById(selectable_list_options[i])) {
                    top_selectable = i;
                    break;
                }
            }
            set_as_visible(selectable_list_options[top_selectable]);
            m_list_controller.SetSelectedById(selectable_list_options[top_selectable]);
        }



        // Switches the vertical list to the given options and category labels:
        // selects the first selectable option, hides the entries of all pages and then shows the given ones.
        void show_list(List<string> selectable_list_options, List<string> category_list_options) {
            // Get the first selectable option.
            int top_selectable = 0;
            // The selected entry is chosen before hiding, so hide_all_categories can skip it and
            // the selection is never on a hidden entry.
            for (int i = 0; i < selectable_list_options.Count; ++i) {
                if (m_list_controller.GetIsSelectableById(selectable_list_options[i])) {
                    top_selectable = i;
                    break;
                }
            }

            set_as_visible(selectable_list_options[top_selectable]);
            m_list_controller.SetSelectedById(selectable_list_options[top_selectable]);

            // Hides the entries of every page, the current one included. The loops below re-show
            // the current page's entries.
            hide_all_categories(selectable_list_options[top_selectable]);

            for (int i = 0; i < selectable_list_options.Count; ++i) {
                set_as_visible(selectable_list_options[i]);
            }
            for (int i = 0; i < category_list_options.Count; ++i) {
                set_as_visible_but_not_selectable(category_list_options[i]);
            }

            // Scrolls back to the first option even when a later option was selected. Requires at
            // least one option.
            m_list_controller.ResetListsPosition(selectable_list_options[0]);
        }

        /// <summary>
        /// Entries shared by several pages are hidden here too and come back only through
        /// show_list.
        /// </summary>
        void hide_all_categories(string except_this) {
            for (int i = 0; i < m_pages.Count; i++) {
                hide_list(m_pages[i].options, except_this);
                hide_list(m_pages[i].categories, except_this);
            }
        }

        void hide_page(string anim_name) {
            DORNEMEXAnimator h_anim = new DORNEMEXAnimator(m_menu_controller_anim, anim_name, false);
            m_anim_system.PlayDecoration(h_anim);
        }

        // Hides the list, switches the title bar and the list to the given page, then plays the given animation.
        void show_one_category(int page_idx, string anim_name, Action refresh_choices) {

            // The sequence plays HideAll, then swaps the title and entries while hidden, runs
            // refresh_choices, then plays the page animation. It is not interruptible, so the swap
            // always happens.
            bool interruptable = false;
            DORNEMEXAnimator m_anim = new DORNEMEXAnimator(m_menu_controller_anim, anim_name, interruptable);
            DORNEMEXAnimator h_anim_seq = new DORNEMEXAnimator(m_menu_controller_anim, "HideAll", interruptable );
            DORNEMEXAnimSequence s_anim = new DORNEMEXAnimSequence(new List<IAnimatableSequenceBlock> {
                    new DORNEMEXAnimSequenceAnimator(h_anim_seq, false),
                    new DORNEMEXAnimSequenceAction( () => {  show_category(page_idx); } ), // defer the title bar text switch until it's out of screen
                    new DORNEMEXAnimSequenceAction(refresh_choices), // defer the list of selectables until the list is hidden
                    new DORNEMEXAnimSequenceAnimator(m_anim, true)}, interruptable);
            m_anim_system.PlayDecoration(s_anim);
        }

        void show_category(int page_idx) {
            set_category_title(m_pages[page_idx].title_bar_text);
            show_list(m_pages[page_idx].options, m_pages[page_idx].categories);
        }
        #endregion

        // Sets up the animation system and the list controller whose entries are paged.
        public void Init(DORNEMEXAnimationSystem anim_sys, MachBasicVerticalListController our_list_controller) {
            m_anim_system = anim_sys;
            m_list_controller = our_list_controller;
            var sg = our_list_controller.gameObject;
            // The list controller's GameObject must carry the Animator that plays HideAll and the
            // page animations.
            m_menu_controller_anim = sg.GetComponent<Animator>();

            if(paging_mask != null) {
                // Puts the paging mask in its resting state before any page change.
                DORNEMEXAnimator m_anim = new DORNEMEXAnimator(paging_mask, "VL_Masker_Normal", false);
                m_anim_system.PlayDecoration(m_anim);
            }
        }

        // Adds a page of selectable options and displayed categories, in the order they are added.
        // Only enabled pages can be shown and get an indicator dot under the titlebar.
        public void AddPage(PageDisplayInfo page_info) {
            m_pages.Add(page_info);
        }

        int active_page_count() {
            int active_count = 0;
            for(int i=0; i<m_pages.Count; ++i) {
                if (m_pages[i].enabled) {
                    ++active_count;
                }
            }
            return active_count;
        }

        void move_to_next_page() {
            // With at most one enabled page, the index is left unchanged.
            if(active_page_count() <= 1) {
                return;
            }

            bool found_active_page = false;
            int num_attempts = 0;
            // Steps forward with wraparound until it reaches an enabled page. Example: pages on,
            // off, on with index 0 move to 1, then land on 2; from 2 the index wraps to 0. At most
            // 11 steps are tried.
            do {
                ++page_idx;
                if (page_idx >= m_pages.Count)
                    page_idx = 0;
                found_active_page = m_pages[page_idx].enabled;

                if (found_active_page) {
                    return;
                }

                ++num_attempts;
            } while (!found_active_page && num_attempts <= 10);

        }

        void move_to_prev_page() {
            if (active_page_count() <= 1) {
                return;
            }

            bool found_active_page = false;
            int num_attempts = 0;
            do {
                // Mirror of the forward search: steps backward and wraps from 0 to the last page.
                --page_idx;
                if (page_idx < 0)
                    page_idx = m_pages.Count - 1;
                found_active_page = m_pages[page_idx].enabled;

                if (found_active_page) {
                    return;
                }

                ++num_attempts;
            } while (!found_active_page && num_attempts <= 10);

        }

        // Moves to the next enabled page, wrapping around past the last one, with the ShowPageRight animation.
        // Does nothing unless more than one page is enabled.
        public void NextPage(Action update_choices) {

            // The mask clips, the index and dot change at once, the mask reveals, and then the
            // title and list switch after the hide animation.
            if (active_page_count() > 1) {
                DORNEMEXAudio.PlayUISound(UISound.PageFlipRight);
                if (paging_mask != null) {
                    DORNEMEXAnimator m_anim = new DORNEMEXAnimator(paging_mask, "VL_Masker_NormalToClip", false);
                    m_anim_system.PlayDecoration(m_anim);
                }
                move_to_next_page();
                set_active_dot(page_idx);
                if (paging_mask != null) {
                    DORNEMEXAnimator m_anim = new DORNEMEXAnimator(paging_mask, "VL_Masker_Reveal", false);
                    m_anim_system.PlayDecoration(m_anim);
                }
                show_one_category(page_idx, "ShowPageRight", update_choices);
            }
        }

        // Like Next Page, only displays the previous enabled page, with the ShowPageLeft animation.
        public void PrevPage(Action update_choices) {
            if (active_page_count() > 1) {
                DORNEMEXAudio.PlayUISound(UISound.PageFlipLeft);
                if (paging_mask != null) {
                    DORNEMEXAnimator m_anim = new DORNEMEXAnimator(paging_mask, "VL_Masker_NormalToClip", false);
                    m_anim_system.PlayDecoration(m_anim);
                }
                move_to_prev_page();
                set_active_dot(page_idx);
                if (paging_mask != null) {
                    DORNEMEXAnimator m_anim = new DORNEMEXAnimator(paging_mask, "VL_Masker_Reveal", false);
                    m_anim_system.PlayDecoration(m_anim);
                }
                show_one_category(page_idx, "ShowPageLeft", update_choices);
            }
        }

        /// <summary>
        /// The index counts all added pages, disabled ones included.
        /// </summary>
        public int GetPage() {
            return page_idx;
        }

        // Sets which page is displayed first when the menu starts.
        public void SetStartingPage(int page) {
            // The index is not checked against the page count or against the enabled flag.
            // StartMenu reads it.
            page_idx = page;
        }

        // Selects the first selectable option of the current page.
        public void SelectTopSelectable() {
            // Uses the current page's options, so pages must already have been added.
            select_top_selectable(m_pages[page_idx].options);
        }

        // Displays the indicator dots and the current page, and hides the paging objects
        // when there is at most one enabled page.
        public void StartMenu() {
            // Init and AddPage must run before this method.
            set_total_dots(active_page_count());
            set_active_dot(page_idx);

            show_category(page_idx);

            // With one or no enabled page, the paging controls are hidden.
            if(active_page_count() <= 1) {
                for (int i=0; i < m_no_pages_objects_to_hide.Length; ++i) {
                    m_no_pages_objects_to_hide[i].SetActive(false);
                }
            }
        }

        // Whether the current page holds the given option; always true when no pages were added.
        public bool PageHasThisOption(string option_name) {
            // Otherwise the match is an exact string comparison against the current page's
            // options.
            if (m_pages.Count == 0)
                return true;

            for (int i = 0; i < m_pages[page_idx].options.Count; i++) {
                if (m_pages[page_idx].options[i] == option_name) {
                    return true;
                }
            }

            return false;
        }
    }
}
