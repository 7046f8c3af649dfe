/*
 * Fills a news article screen from messages, with one handler per field: headline, sub header,
 * category, series logo, driver headshot, photo and sticker. "SetArticleStyle" chooses which of
 * three article layouts is visible. The text setters write the same string to every label in their
 * array, so each layout's copy stays in step whichever style is active. Career_NewsHeadlinesReturn
 * carries only the exit action.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using DORNEMEX.UI.Elements;
using DORNEMEX.GameState;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;

using Input = UnityEngine.Input;
using KeyCode = UnityEngine.KeyCode;

namespace DORNEMEX.UI.Screens.Career_NewsHeadlines
{
    public class Career_NewsHeadlines: AMachScreen
    {
        [SerializeField] GameObject m_single_driver_article;
        [SerializeField] GameObject m_double_driver_article;
        [SerializeField] GameObject m_big_photo_article;
        [SerializeField] TextMeshProUGUI[] m_headline;
        [SerializeField] TextMeshProUGUI[] m_sub_header;
        [SerializeField] TextMeshProUGUI[] m_article_category;
        [SerializeField] MUI_DriverHeadshot[] m_driver_display;
        [SerializeField] Image m_track_photo;
        [SerializeField] Image m_track_logo;
        [SerializeField] Image[] m_series_logos;

        [SerializeField] MUI_ButtonPrompt m_a_button;
        [SerializeField] MUI_ButtonPrompt m_b_button;

        #region
        protected override void mach_init()
        {
            m_msg_handler_registry.RegisterAction("OnInteract", on_interact);
            m_msg_handler_registry.RegisterImmediateAction<NewsMessageStyle>("SetArticleStyle", set_display_style);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetHeadline", set_headline);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetSubHeader", set_sub_header);
            m_msg_handler_registry.RegisterImmediateAction<string>("SetCategoryText", set_category_text);
            m_msg_handler_registry.RegisterImmediateAction<LeagueType>("SetSeries", set_series);
            m_msg_handler_registry.RegisterImmediateAction<IPersona>("SetDriverImage", set_driver_image);
            m_msg_handler_registry.RegisterImmediateAction<IPersona>("SetSecondDriverImage", set_second_driver_image);
            m_msg_handler_registry.RegisterImmediateAction<Sprite>("SetBigPhoto", set_track_photo);
            m_msg_handler_registry.RegisterImmediateAction<Sprite>("SetSticker", set_logo_sticker);
            m_msg_handler_registry.RegisterImmediateAction<bool>("ShowButtons", show_buttons);
        }

        /// <summary>
        /// Completes at once, so an interact request has no effect on this screen.
        /// </summary>
        IEnumerator on_interact()
        {
            yield break;
        }

        /// <summary>
        /// Every headline label receives the text, so switching the style later needs no rewrite.
        /// </summary>
        void set_headline(string headline_text)
        {
            foreach (TextMeshProUGUI headline in m_headline)
            {
                headline.text = headline_text;
            }
        }

        void set_sub_header(string sub_header_text)
        {
            foreach (TextMeshProUGUI sub_head in m_sub_header)
            {
                sub_head.text = sub_header_text;
            }
        }

        void set_category_text(string category_text)
        {
            foreach (TextMeshProUGUI sub_head in m_article_category)
            {
                sub_head.text = category_text;
            }
        }

        /// <summary>
        /// Shows or hides both prompts together.
        /// </summary>
        void show_buttons(bool show)
        {
            m_a_button.gameObject.SetActive(show);
            m_b_button.gameObject.SetActive(show);
        }

        /// <summary>
        /// Activates exactly one of the three layout roots. An unrecognised style changes none of
        /// them and leaves the previous layout showing.
        /// </summary>
        void set_display_style(NewsMessageStyle message_style)
        {
            switch (message_style)
            {
                case NewsMessageStyle.SINGLE:
                    m_single_driver_article.SetActive(true);
                    m_double_driver_article.SetActive(false);
                    m_big_photo_article.SetActive(false);
                    break;

                case NewsMessageStyle.DOUBLE:
                    m_single_driver_article.SetActive(false);
                    m_double_driver_article.SetActive(true);
                    m_big_photo_article.SetActive(false);
                    break;

                case NewsMessageStyle.BIG_PHOTO:
                    m_single_driver_article.SetActive(false);
                    m_double_driver_article.SetActive(false);
                    m_big_photo_article.SetActive(true);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Leagues rejected by LeagueManager.IsValidLeague are ignored and the logos keep their
        /// current sprites; otherwise every series logo image gets that league's logo.
        /// </summary>
        void set_series(LeagueType desired_series)
        {
            if (!LeagueManager.IsValidLeague(desired_series))
            {
                return;
            }

            System.Array.ForEach(m_series_logos, sl => sl.sprite = InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetLeagueInfo(desired_series).logo);
        }

        /// <summary>
        /// Each headshot gets the same persona. The last argument is true when career progress
        /// reports the player is not driving a custom car in the current league, and it is looked
        /// up again for each headshot.
        /// </summary>
        void set_driver_image(IPersona persona)
        {
            foreach (MUI_DriverHeadshot driver_display in m_driver_display)
            {
                driver_display.SetPersona(persona, false, !GSProxy.gameState.GetCareerProgress().IsPlayerDrivingCustomCar(InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType));
            }
        }

        void set_second_driver_image(IPersona persona)
        {
        }

        void set_track_photo(Sprite photo)
        {
            m_track_photo.sprite = photo;
        }

        void set_logo_sticker(Sprite logo)
        {
            m_track_logo.sprite = logo;
        }
        #endregion
    }

    public class Career_NewsHeadlinesReturn : HandlerReturn
    {
        public Career_NewsHeadlinesReturn(HandlerAction action_to_exit)
            : base(action_to_exit) { }
    }

}
