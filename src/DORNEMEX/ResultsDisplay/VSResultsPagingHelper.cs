/*
 * Supplies what a paged or scrolled results table needs. ContestResult holds one car's standing,
 * and Row binds a row of UI widgets found by child name and fills them from a ContestResult and
 * its CarEntry. Static helpers cut the results array into fixed-size windows by page, by top index
 * or centred on a car. PageFlipper advances a page index on a timer each frame, and ListScroller
 * keeps a clamped top index for manual scrolling; callers feed those indices to the window helpers
 * and pass each slot of the slice to Row.Update, or Row.UpdateNull for a blank slot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DORNEMEX;
using DORNEMEX.Types;
using DORNEMEX.AudioSystem;

namespace DORNEMEX.ResultsDisplay
{
    /// <summary>
    /// Placeholder texts for cells with no result; UpdateNull writes the position, name and lap
    /// time ones.
    /// </summary>
    public class EmptyStrings
    {
        public const string POS_CHANGE      = "---";
        public const string POS             = "--";
        public const string LAP             = "--";
        public const string NAME            = "----------";
        public const string LAP_TIME        = "--:--.--";
        public const string PITTING_STATUS  = "---";
    }

    /// <summary>
    /// One car's entry in a results list; the window helpers and ListScroller find entries by
    /// matching car.
    /// </summary>
    public class ContestResult
    {
        public int car;                                             // cle.idx
        public int place;                                           // current position
        public float time;                                          // lap time
        public int lapsDown;                                        // laps behind leader
        public int stagePoints;                                     // stage points we got
        public string advancedText;                                 // "INVERTED" or "ADVANCED" or whatever
        public bool wonAStage;                                      // display flag in lower corner of cell
        public string latestStageName;                              // Anything from stage "Finished" or "Final"

        /// <summary>
        /// Leaves every field at its default, so stagePoints is 0 and latestStageName is null here,
        /// while the other constructors set stagePoints to -1 and the strings to empty.
        /// </summary>
        public ContestResult()
        {
        }

        public ContestResult(int c, int p, float t, int laps_down)
        {
            car = c;
            place = p;
            time = t;
            lapsDown = laps_down;
            stagePoints = -1;
            latestStageName = string.Empty;
            advancedText =  string.Empty;
            wonAStage = false;
        }

        /// <summary>
        /// For entries shown by stage name rather than time; a non-empty latestStage takes
        /// precedence over laps down and lap time in Row.Update.
        /// </summary>
        public ContestResult(int c, int p, string latestStage)
        {
            car = c;
            place = p;
            time = 0;
            lapsDown = 0;
            stagePoints = -1;
            latestStageName = latestStage;
            advancedText =  string.Empty;
            wonAStage = false;
        }
    }

    public class VSResultsPagingHelper
    {
        /// <summary>
        /// GetRow looks up number, advanced, stage_winner and stage_points as optional, so those
        /// may be null and are checked before use; the other widgets are used unchecked.
        /// </summary>
        public class Row //a kind of glue object that describes a row of text controls
        {
            public Image number;
            public TextMeshProUGUI pos;
            public TextMeshProUGUI verified_driver;
            public TextMeshProUGUI time;
            public TextMeshProUGUI stage_points;
            public TextMeshProUGUI advanced;
            public Image selected_bg;
            public Image stage_winner;

            /// <summary>
            /// A lapsDown value that makes Update show the caller's DNF text instead of laps down
            /// or a lap time.
            /// </summary>
            public const int SENTINEL_DNF_LAPS_DOWN = -1000;

            /// <summary>
            /// Applies fonts and colours to the row; stage_points gets only the text colour, not a
            /// font.
            /// </summary>
            private void update_appearance(TMP_FontAsset default_font, TMP_FontAsset time_font, Color bg_color, Color text_color) 
            {
                pos.font = default_font;
                verified_driver.font = default_font;
                time.font = time_font;
                if (advanced != null)
                    advanced.font = default_font;

                selected_bg.color = bg_color;
                pos.color = text_color;
                verified_driver.color = text_color;
                time.color = text_color;
                if (stage_points != null)
                    stage_points.color = text_color;
                if (advanced != null)
                    advanced.color = text_color;
            }

            /// <summary>
            /// Selected rows get the bold font, black text and the selected bar colour; other rows
            /// get the regular font, light grey text and the deselected bar colour. Both sets are
            /// fetched from the font provider singleton and the style supplier on every call.
            /// </summary>
            public void SetSelected(bool is_selected)
            {
                TMP_FontAsset bold_font = BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.tmpro_boldFont;
                TMP_FontAsset bold_font_mono = BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.tmpro_boldFont;
                Color color_for_selected = BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.regularBlackColor;
                Color selected_bg_color = MachStyleSupplier.ingameOverlaysLeaderboardBarSelected;

                TMP_FontAsset newFont = BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.tmpro_regularFont;
                TMP_FontAsset newFontMono = BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.tmpro_regularFont;
                Color default_font_color = BaseMonoSingleton<DORNEMEXFontProvider, DORNEMEXFontProvider>.Instance.lightGreyColor;
                Color deselected_bg_color = MachStyleSupplier.ingameOverlaysLeaderboardBarDeselected;

                if (is_selected)
                {
                    update_appearance(bold_font, bold_font_mono, selected_bg_color, color_for_selected);
                }
                else
                {
                    update_appearance(newFont, newFontMono, deselected_bg_color, default_font_color);
                }
            }

            /// <summary>
            /// Blanks a row that has no result in the current window: placeholders in the required
            /// texts, empty optional texts, hidden car number and stage flag, and deselected
            /// styling.
            /// </summary>
            public void UpdateNull()
            {
                if (number != null)
                    number.gameObject.SetActive(false);
                pos.text = EmptyStrings.POS;
                verified_driver.SetText(EmptyStrings.NAME, false);
                time.text = EmptyStrings.LAP_TIME;
                if (advanced != null)
                    advanced.text = string.Empty;
                if (stage_winner != null)
                    stage_winner.gameObject.SetActive(false);
                if (stage_points != null)
                    stage_points.text = string.Empty;

                SetSelected(false);
            }

            /// <summary>
            /// Fills the row from one result. cle supplies the driver name, the verified flag and
            /// the car appearance for the number sprite, and styling is applied last through
            /// SetSelected.
            /// </summary>
            public void Update(ContestResult src, CarEntry cle, bool is_selected, string dnf_text, string empty_time_string)
            {
                bool is_verified = cle.persona.isVerifiedPlayer;

                if (number != null)
                {
                    ICarAppearance ca = CarAppearanceManager.GetCarAppearance(cle.passport.appearance_id);
                    number.sprite = ca.car_number_sprite;
                    number.gameObject.SetActive(true);
                }

                pos.text = VSUtil.FormatOrdinal(src.place);

                verified_driver.SetText(cle.driver_name, is_verified);
                // Time column precedence runs stage name, then the DNF sentinel, then laps down,
                // then lap time. For example, lapsDown 2 shows "- 2L", while lapsDown 0, or any
                // negative value other than -1000, shows the formatted time, with
                // empty_time_string passed to the formatter.
                if (src.latestStageName != null && src.latestStageName != string.Empty)
                {
                    time.text = src.latestStageName;
                }
                else if (src.lapsDown == SENTINEL_DNF_LAPS_DOWN)
                {
                    time.text = dnf_text;
                }
                else
                {
                    time.text = (src.lapsDown > 0) ? string.Format("- {0}L", src.lapsDown) : VSUtil.FormatLapTime(src.time, empty_time_string);
                }

                if (advanced != null)
                {
                    advanced.text = src.advancedText;
                }

                if (stage_winner != null)
                {
                    stage_winner.gameObject.SetActive(src.wonAStage);
                }

                if (stage_points != null)
                {
                    // Printed as is, including the -1 that the field constructors assign.
                    stage_points.text = src.stagePoints.ToString();
                }

                SetSelected(is_selected);
            }
        }

        /// <summary>
        /// Builds a Row from the child named name under parent. Pos, DriverName and TimeText are
        /// looked up as required, CarNumber, Advanced, StageFlag and StagePoints as optional, and
        /// the background is the Image on the row object itself.
        /// </summary>
        public static Row GetRow(GameObject parent, string name)
        {
            Row row = new Row();
            Transform row_top = VSUtil.FindChildComponent<Transform>(parent, name);
            row.pos = VSUtil.FindChildComponent<TextMeshProUGUI>(row_top.gameObject, "Pos");
            row.number = VSUtil.FindOptionalChildComponent<Image>(row_top.gameObject, "CarNumber"); // optional
            row.verified_driver = VSUtil.FindChildComponent<TextMeshProUGUI>(row_top.gameObject, "DriverName");
            row.time = VSUtil.FindChildComponent<TextMeshProUGUI>(row_top.gameObject, "TimeText");
            row.advanced = VSUtil.FindOptionalChildComponent<TextMeshProUGUI>(row_top.gameObject, "Advanced");
            row.stage_winner = VSUtil.FindOptionalChildComponent<Image>(row_top.gameObject, "StageFlag");
            row.stage_points = VSUtil.FindOptionalChildComponent<TextMeshProUGUI>(row_top.gameObject, "StagePoints");
            row.selected_bg = row_top.GetComponent<Image>();
            return row;
        }

        /// <summary>
        /// Expects children named Row1 up to Row{window_size}, so rows[0] is Row1.
        /// </summary>
        public static Row[] GetRows(GameObject parent, int window_size)
        {
            Row[] rows = new Row[window_size];
            for (int ii = 0; ii < rows.Length; ++ii)
            {
                string name = "Row" + (ii + 1);
                rows[ii] = GetRow(parent, name);
            }
            return rows;
        }

        //------------------------------------------------------------------------
        static private T[] slice_subarray<T>(T[] src, int start_idx, int len) where T : class
        {
            // The output length is the smaller of src.Length and len, not reduced by start_idx, so
            // slots past the end of src stay null. Example: 10 items, start 8, len 5 give 5 slots
            // holding items 8 and 9, then three nulls.
            int actual_len = src.Length < len ? src.Length : len;
            T[] ret = new T[actual_len];

            for (int ii = 0; ii < actual_len && (ii + start_idx) < src.Length; ++ii)
            {
                ret[ii] = src[ii + start_idx];
            }

            return ret;
        }

        //------------------------------------------------------------------------
        static private ContestResult[] get_result_window_centered_on_car(ContestResult[] results, int window_size, int car_in_window)
        {
            // FindIndex gives -1 when the car is absent; the clamps below then start the window at
            // 0.
            int cw_idx = Array.FindIndex(results, (a) => { return a.car == car_in_window; });

            // Centres the car, then clamps so the window stays inside the list. Example: with 20
            // results and window 8, a car at 10 gives start 6 (items 6 to 13), and a car at 18
            // gives 14, clamped to 12. A list shorter than the window gives a negative limit and
            // start 0.
            cw_idx -= window_size / 2;
            cw_idx = DORNEMEXMath.iMin(cw_idx, results.Length - window_size);
            cw_idx = DORNEMEXMath.iMax(cw_idx, 0);

            return slice_subarray<ContestResult>(results, cw_idx, window_size);
        }

        //------------------------------------------------------------------------
        static public T [] GetResultWindowByPage<T>(T [] results, int window_size, int page) where T : class
        {
            // Every page is window_size long except the last, which holds what is left. Example:
            // 20 results, window 8, page 2 give min(4, 8) = 4 items from index 16. Pages run from
            // 0 to GetPageCount - 1.
            int verify_len = DORNEMEXMath.iMin(results.Length - window_size * page, window_size);
            return slice_subarray<T>(results, window_size * page, verify_len);
        }

        //------------------------------------------------------------------------
        static public T[] GetResultWindowByTopIdx<T>(T[] results, int window_size, int top_idx) where T : class
        {
            // Clamps top_idx to [0, Length - window_size] so the window is full whenever the list
            // has at least window_size items; e.g. 20 results, window 8, top 15 becomes 12.
            top_idx = DORNEMEXMath.iMin(top_idx, results.Length - window_size);
            top_idx = DORNEMEXMath.iMax(top_idx, 0);
            return slice_subarray<T>(results, top_idx, window_size);
        }

        static public int GetPageByCar(ContestResult[] results, int window_size, int car_in_window)
        {
            int cw_idx = Array.FindIndex(results, (a) => { return a.car == car_in_window; });
            // Integer division of the car's index; e.g. index 17 with window 8 is page 2.
            int page = cw_idx / window_size;
            return page;
        }

        static public int GetPageCount(int item_cnt, int items_per_page)
        {
            // Ceiling division: 17 items at 8 per page give 1 + 16/8 = 3 pages and 16 give 1 +
            // 15/8 = 2. 0 items give 1 + (-1/8) = 1, because C# division truncates toward zero, so
            // an empty list still has one page.
            return 1 + ((item_cnt - 1) / items_per_page); 
        }

        //------------------------------------------------------------------------
        public class PageFlipper
        {
            /// <summary>
            /// PageFlipper cycles pages on a timer: m_page_time is seconds per page, and
            /// m_time_passed accumulates frame time since the last flip.
            /// </summary>
            private float m_page_time;
            private int m_num_pages;
            private float m_time_passed;
            private int m_page;

            public PageFlipper(float page_time, int num_pages)
            {
                m_page_time = page_time;
                m_num_pages = num_pages;
                m_time_passed = 0.0f;
                m_page = 0;
            }

            public int GetPage()
            {
                return m_page;
            }

            /// <summary>
            /// Returns the page count, not the last page index.
            /// </summary>
            public int GetMaxPage()
            {
                return m_num_pages;
            }

            /// <summary>
            /// Out-of-range requests fall back to page 0. Elapsed time is not reset, so the next
            /// automatic flip may come sooner than a full page_time.
            /// </summary>
            public void SetPage(int page)
            {
                if (page < 0 || page >= m_num_pages)
                {
                    page = 0;
                }
                m_page = page;
            }

            /// <summary>
            /// Call once per frame; it returns true only on the frame the page changes.
            /// </summary>
            public bool Update()
            {
                // With one page or none nothing flips and no time accumulates.
                if (m_num_pages <= 1)
                    return false;

                m_time_passed += Time.deltaTime;
                if (m_time_passed < m_page_time)
                    return false;

                // Restarts at zero and drops any overshoot, so each page stays up for at least
                // page_time.
                m_time_passed = 0.0f;
                m_page++;

                // Wraps from the last page back to the first; with 3 pages the order is 0, 1, 2,
                // 0, and each flip plays the page-flip sound.
                if (m_page >= m_num_pages)
                {
                    m_page = 0;
                }
                Overlay.OverlayHelper.PlaySound(UISound.PageFlipRight);
                return true;

            }
        }

        //------------------------------------------------------------------------
        public class ListScroller
        {
            /// <summary>
            /// Places the selected car two rows below the top where the list allows. Example: 20
            /// results, window 8, car at 15 give 13, clamped to 12, so the car sits on the fourth
            /// row. A car not found gives index -1 and top 0.
            /// </summary>
            public ListScroller(ContestResult[] results, int window_size, int car_in_window)
            {
                m_car_idx = Array.FindIndex(results, (a) => { return a.car == car_in_window; });
                m_top_idx = DORNEMEXMath.iMax(0, m_car_idx - 2); // Always exactly 2 cells away from car we are selecting
                m_window_size = window_size;
                m_list_length = results.Length;
                check_top_idx_bounds();
            }

            /// <summary>
            /// Each step moves one row; the bounds check keeps the window inside the list, so
            /// scrolling past either end leaves the top unchanged.
            /// </summary>
            public void ScrollUp()
            {
                m_top_idx -= 1;
                check_top_idx_bounds();
            }
            public void ScrollDown()
            {
                m_top_idx += 1;
                check_top_idx_bounds();
            }

            public int GetTopIdx()
            {
                return m_top_idx;
            }

            /// <summary>
            /// Clamps to [0, length - window]; when the list is shorter than the window the upper
            /// limit is negative and top becomes 0.
            /// </summary>
            private void check_top_idx_bounds()
            {
                if (m_top_idx < 0) m_top_idx = 0;
                if (m_top_idx > m_list_length - m_window_size) 
                {
                    m_top_idx = Mathf.Max(m_list_length - m_window_size, 0);
                }
            }

            private int m_car_idx;
            private int m_top_idx;
            private int m_list_length;
            private int m_window_size;
         }

    }
}
