/*
 * Shows a driver headshot that fades in over the previous one, plus car number and team images for
 * the career and custom-player personas. Each visual comes as an "old" image and a "new" image,
 * and the new headshot sits under a CanvasGroup. Update ramps that CanvasGroup's alpha from 0 to 1
 * over TIME_TO_FADE_IN. SetPersona fills the new number images from the player's paint kit for the
 * current league, copies the new-side number state onto the old side, and assigns the new headshot
 * last. All number images share one runtime copy of the number material, tinted per paint kit and
 * destroyed with the component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DORNEMEX.UI.Elements
{
    public class MUI_DriverHeadshot : AValuelessElement
    {
        IPersona m_persona = null;

        [SerializeField]
        Image                                               old_driverImage;
        [SerializeField]
        Image                                               new_driverImage;
        [SerializeField]
        CanvasGroup                                         new_driverFader;
        [SerializeField]
        Image                                               old_customCarNumberImage;
        [SerializeField]
        Image                                               old_customCarNumberOnesImage;
        [SerializeField]
        Image                                               old_customCarNumberTensImage;
        [SerializeField]
        Image                                               old_customCarTeamImage;
        [SerializeField]
        Image                                               new_customCarNumberImage;
        [SerializeField]
        Image                                               new_customCarNumberOnesImage;
        [SerializeField]
        Image                                               new_customCarNumberTensImage;
        [SerializeField]
        Image                                               new_customCarTeamImage;
        [SerializeField]
        Material                                            customCarNumberMaterial;
        /// <summary>
        /// Elapsed fade time; once it reaches TIME_TO_FADE_IN the fade is complete and Update
        /// leaves the alpha alone.
        /// </summary>
        float                                               m_fade_in_t = 0f;
        const float                                         TIME_TO_FADE_IN = 0.15f;
        /// <summary>
        /// Created on first use as a copy of customCarNumberMaterial, so tinting never changes the
        /// serialized asset; OnDestroy destroys it.
        /// </summary>
        Material                                            m_number_material = null;

        /// <summary>
        /// Property IDs are resolved once per class, so SetColor avoids a string lookup on each
        /// call.
        /// </summary>
        static readonly int                                 ID_PaintColor1_GradientStart        = Shader.PropertyToID("_PaintColor1_GradientStart");
        static readonly int                                 ID_PaintColor1_GradientEnd          = Shader.PropertyToID("_PaintColor1_GradientEnd");
        static readonly int                                 ID_PaintColor2_GradientStart        = Shader.PropertyToID("_PaintColor2_GradientStart");
        static readonly int                                 ID_PaintColor2_GradientEnd          = Shader.PropertyToID("_PaintColor2_GradientEnd");
        static readonly int                                 ID_PaintColor3_GradientStart        = Shader.PropertyToID("_PaintColor3_GradientStart");
        static readonly int                                 ID_PaintColor3_GradientEnd          = Shader.PropertyToID("_PaintColor3_GradientEnd");

        /// <summary>
        /// Paint channel 1 takes the fill color, channel 2 the outline color and channel 3 the
        /// accent color, each as a gradient from that color to black. The material copy is made on
        /// the first call and reused afterwards.
        /// </summary>
        void prepare_number_colors(PaintKitTextureBuilder.PaintKitCarTextureBuilder.PaintKitDefinition pkdef)
        {
            if (m_number_material == null)
            {
                m_number_material = new Material(customCarNumberMaterial);
            }
            Color car_number_fill_color = pkdef.car_number_fill_color.GetColorBasement();
            Color car_number_outline_color = pkdef.car_number_outline_color.GetColorBasement();
            Color car_number_accent_color = pkdef.car_number_accent_color.GetColorBasement();
            m_number_material.SetColor(ID_PaintColor1_GradientStart, car_number_fill_color);
            m_number_material.SetColor(ID_PaintColor1_GradientEnd, Color.black);
            m_number_material.SetColor(ID_PaintColor2_GradientStart, car_number_outline_color);
            m_number_material.SetColor(ID_PaintColor2_GradientEnd, Color.black);
            m_number_material.SetColor(ID_PaintColor3_GradientStart, car_number_accent_color);
            m_number_material.SetColor(ID_PaintColor3_GradientEnd, Color.black);
        }

        void apply_number_sprite_and_colors(Image img, Sprite sprite)
        {
            img.sprite = sprite;
            // Every number image points at the same material, so each later prepare_number_colors
            // call recolors all of them at once.
            img.material = m_number_material;
        }

        public void SetPersona(IPersona p, bool transition_immediate, bool hide_all_numbers)
        {
            PersonaId assetId = p.assetId;
            m_persona = p;

            // Only the career and custom-player personas show numbers and the team image; every
            // other persona hides all four new images.
            if ( ( assetId == PersonaId.CAREER_PERSONA_ID) || ( assetId == PersonaId.CUSTOM_PLAYER_ID ))
            {
                // The paint kit, and with it the car number and its colors, is chosen per current
                // league.
                LeagueType leagueType = DORNEMEX.Types.InterfaceSingleton<LeagueManager, ILeagueManager>.Instance.GetCurrentLeagueInfo().leagueType;
                var pkdef = DORNEMEX.GameState.GSProxy.playerState.GetPaintKitDefinition(leagueType);

                prepare_number_colors(pkdef);

                // hide_all_numbers hides only the number images; the team image is still switched
                // on below.
                if (hide_all_numbers)
                {
                    new_customCarNumberImage.gameObject.SetActive(false);
                    new_customCarNumberOnesImage.gameObject.SetActive(false);
                    new_customCarNumberTensImage.gameObject.SetActive(false);
                }
                else
                {
                    var info = DORNEMEX.GameState.GSProxy.gameState.GetGameDataProvider().careerCarNumberList.GetById(pkdef.car_number);

                    // A tens-digit texture marks a two-digit number, shown as separate ones and
                    // tens images with the single image hidden. Otherwise, the single image shows
                    // numTexture and both digit images are hidden.
                    if (info.tensDigitNumTexture != null)
                    {
                        apply_number_sprite_and_colors(new_customCarNumberOnesImage, info.numTexture);
                        new_customCarNumberOnesImage.gameObject.SetActive(true);
                        // Offsets are measured in widths of the tens image. With a width of 40, a
                        // tensDigitOffset of 0.5 puts the ones image at x = 20, and an
                        // onesDigitOffset of 0.5 puts the tens image at x = -20.
                        new_customCarNumberOnesImage.rectTransform.localPosition = new Vector3(info.tensDigitOffset * new_customCarNumberTensImage.rectTransform.sizeDelta.x, 0f, 0f);

                        apply_number_sprite_and_colors(new_customCarNumberTensImage, info.tensDigitNumTexture);
                        new_customCarNumberTensImage.gameObject.SetActive(true);
                        new_customCarNumberTensImage.rectTransform.localPosition = new Vector3(-info.onesDigitOffset * new_customCarNumberTensImage.rectTransform.sizeDelta.x, 0f, 0f);
                        new_customCarNumberImage.gameObject.SetActive(false);
                    }
                    else
                    {
                        new_customCarNumberOnesImage.gameObject.SetActive(false);
                        new_customCarNumberTensImage.gameObject.SetActive(false);
                        apply_number_sprite_and_colors(new_customCarNumberImage, info.numTexture);
                        new_customCarNumberImage.gameObject.SetActive(true);
                    }
                }
                new_customCarTeamImage.gameObject.SetActive(true);
            }
            else
            {
                new_customCarNumberImage.gameObject.SetActive(false);
                new_customCarNumberOnesImage.gameObject.SetActive(false);
                new_customCarNumberTensImage.gameObject.SetActive(false);
                new_customCarTeamImage.gameObject.SetActive(false);
            }

            // With an immediate transition, the old image also receives the new headshot and the
            // fader is already at full alpha, so nothing visibly fades. Otherwise, the old image
            // keeps the previously shown headshot and the fader restarts at 0 for Update to fade
            // in.
            if (transition_immediate)
            {
                old_driverImage.sprite = PersonaAssetWarehouse.GetHeadshot(m_persona);
                m_fade_in_t = TIME_TO_FADE_IN;
                new_driverFader.alpha = 1f;
            }
            else
            {
                // This must run before new_driverImage.sprite is overwritten below, or the
                // previous headshot would be lost.
                old_driverImage.sprite = new_driverImage.sprite;
                m_fade_in_t = 0f;
                new_driverFader.alpha = 0f;
            }
            // The old number images mirror the sprite, color and active state that the new images
            // were just given.
            old_customCarNumberOnesImage.sprite = new_customCarNumberOnesImage.sprite;
            old_customCarNumberOnesImage.color = new_customCarNumberOnesImage.color;
            old_customCarNumberOnesImage.gameObject.SetActive(new_customCarNumberOnesImage.gameObject.activeSelf);
            old_customCarNumberTensImage.sprite = new_customCarNumberTensImage.sprite;
            old_customCarNumberTensImage.color = new_customCarNumberTensImage.color;
            old_customCarNumberTensImage.gameObject.SetActive(new_customCarNumberTensImage.gameObject.activeSelf);
            old_customCarNumberImage.sprite = new_customCarNumberImage.sprite;
            old_customCarNumberImage.color = new_customCarNumberImage.color;
            old_customCarNumberImage.gameObject.SetActive(new_customCarNumberImage.gameObject.activeSelf);
            old_customCarTeamImage.gameObject.SetActive(new_customCarTeamImage.gameObject.activeSelf);

            // Assigned last so that the non-immediate branch above can still read the previous
            // headshot.
            new_driverImage.sprite = PersonaAssetWarehouse.GetHeadshot(m_persona);
        }

        void Update()
        {
            // Example: with a deltaTime of 0.05, alpha goes to 0.33, 0.67 and then 1.0 over three
            // frames. The clamp keeps the last step from pushing the time, and so the alpha, past
            // full.
            if( m_fade_in_t < TIME_TO_FADE_IN )
            {
                m_fade_in_t += Time.deltaTime;
                if( m_fade_in_t > TIME_TO_FADE_IN )
                {
                    m_fade_in_t = TIME_TO_FADE_IN;
                }
                new_driverFader.alpha = m_fade_in_t / TIME_TO_FADE_IN;
            }
        }

        void OnDestroy()
        {
            // Only the runtime copy made in prepare_number_colors is destroyed, never the
            // serialized customCarNumberMaterial.
            if (m_number_material != null)
            {
                Object.Destroy(m_number_material);
            }
        }
    }
}
