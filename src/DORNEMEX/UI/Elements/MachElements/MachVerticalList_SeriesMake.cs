/*
 * Shows two sprites from the row's data, one from GetImage and one from GetImage2, in a vertical
 * list row that ignores selection, enabling and left/right input. SetData binds the data and sets
 * visibility. set_sprites is called from SetData and again every frame from Update; it copies the
 * sprites and hides any image whose sprite is null. With no data bound, both images are cleared
 * and hidden.
 */
using DORNEMEX.UI.Elements.MachElements;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements.MachElements
{
    public class MachVerticalList_SeriesMake : AMachVListSwitchable
    {
        [SerializeField] Image series_graphic;
        [SerializeField] Image make_graphic;
        protected bool m_is_selected;

        public override IEnumerator Increment(bool is_at_edge)
        {
            yield break;
        }

        public override IEnumerator Decrement(bool is_at_edge)
        {
            yield break;
        }

        public override void InitVisuals(
                bool is_at_low_edge, 
                bool is_at_high_edge, 
                DORNEMEXAnimationSystem anim_system)
        {
        }

        public override void SetArrowStatus(
                bool is_at_low_edge, 
                bool is_at_high_edge)
        {
        }

        public override void SetEnabled(bool enable)
        {
        }

        /// <summary>
        /// m_data is read for visibility before any null check, so data must be non-null here.
        /// </summary>
        public override void SetData(IMachMenuButtonDisplayable data)
        {
            m_data = data;
            gameObject.SetActive(m_data.IsVisible());

            set_sprites();
        }

        public override void OnSelected()
        {
        }

        public override void OnDeselected()
        {
        }

        /// <summary>
        /// Each image is shown only while its sprite is non-null. For example, if GetImage2 returns
        /// null the make image is hidden while the series image still shows.
        /// </summary>
        void set_sprites()
        {
            if(m_data != null)
            {
                series_graphic.gameObject.SetActive(true);

                if(m_data.GetImage() != null)
                {
                    series_graphic.sprite = m_data.GetImage();
                    series_graphic.gameObject.SetActive(true);
                }
                else
                {
                    series_graphic.sprite = null;
                    series_graphic.gameObject.SetActive(false);
                }

                if(m_data.GetImage2() != null)
                {
                    make_graphic.sprite = m_data.GetImage2();
                    make_graphic.gameObject.SetActive(true);
                }
                else
                {
                    make_graphic.sprite = null;
                    make_graphic.gameObject.SetActive(false);
                }
            }
            else
            {
                series_graphic.sprite = null;
                make_graphic.sprite = null;

                series_graphic.gameObject.SetActive(false);
                make_graphic.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Running every frame lets sprite changes in the data appear without another SetData.
        /// Before SetData, the null branch keeps both images hidden.
        /// </summary>
        void Update()
        {
            set_sprites();
        }
    }
}
