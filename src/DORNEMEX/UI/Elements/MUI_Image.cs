/*
 * Wraps a child Image whose sprite can be set in the editor through SourceImage or at runtime
 * through the Set methods. Each time a sprite is set, this element's RectTransform is resized to
 * the sprite's native size. The child Image is found lazily with GetComponentInChildren and cached
 * in a hidden serialized field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements
{
    public class MUI_Image : AValuelessElement
    {
        public Sprite SourceImage;

        [SerializeField()]
        [HideInInspector]
        private Image m_image;
        
        public MUI_Image()
        {
        }

        protected override void OnValidate()
        {
            base.OnValidate();
            // The lookup runs only while nothing is cached, so the stored reference survives later
            // validations.
            if(m_image == null)
            {
                m_image = this.GetComponentInChildren<Image>();
            }

            if(m_image != null && m_image.sprite != SourceImage)
            {
                m_image.sprite = SourceImage;
            }

            scale_image();
        }

        /// <summary>
        /// SetNativeSize sizes the child to the sprite's pixel size, and that size is copied to
        /// this element so parent layouts see the same bounds. The resize is skipped when no sprite
        /// is set, keeping the previous size.
        /// </summary>
        private void scale_image()
        {
            if( m_image != null && m_image.sprite != null )
            {
                m_image.SetNativeSize();
                RectTransform m_RectTransform = this.GetComponent<RectTransform>();
                m_RectTransform.sizeDelta = m_image.rectTransform.sizeDelta;
            }
        }

        public void SetImage(Sprite image)
        {
            if(m_image == null)
            {
                m_image = GetComponentInChildren<Image>();
            }
            // Enabling first means an image hidden earlier by TurnOffImage shows again when it
            // gets a new sprite.
            TurnOnImage();
            m_image.sprite = image;
            scale_image();
        }

        public void SetImageAndColor(Sprite image, Color baseColor)
        {
            if (m_image == null)
            {
                m_image = GetComponentInChildren<Image>();
            }
            TurnOnImage();
            m_image.sprite = image;
            m_image.color = baseColor;
            scale_image();
        }

        public void TurnOffImage()
        {
            // Needs m_image to have been found already by OnValidate or one of the Set methods.
            m_image.enabled = false;
        }

        public void TurnOnImage()
        {
            m_image.enabled = true;
        }
    }
}
