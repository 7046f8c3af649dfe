/*
 * Chooses a sponsor image for the current heat stage each time the object is enabled. The image
 * and its labels are shown only when a sprite is found. Qualify heats index m_heat_images by their
 * sequence within the qualify stages. A qualify dash uses its own sprite. Mains are told apart by
 * how far their sequence is from the last main.
 */
using UnityEngine;
using UnityEngine.UI;
using Overlay;
using TMPro;


using DORNEMEX;


public class VSHMSponsorDisplay : MonoBehaviour
{
    [SerializeField]
    Sprite[] m_heat_images;
    [SerializeField]
    Sprite m_qualify_dash_image;
    [SerializeField]
    Sprite m_b_main_image;
    [SerializeField]
    Sprite m_cd_main_image;
    [SerializeField]
    Image m_image_display;
    [SerializeField]
    TextMeshProUGUI[] m_labels;

    /// <summary>
    /// The sprite stays null when heats are inactive, for the final main, for any other stage type,
    /// or for a qualify sequence beyond m_heat_images.
    /// </summary>
    void init()
    {
        Sprite image_sprite = null;
        if (PhysDLL.HMHeatsAreActive())
        {
            int stageIdx = PhysDLL.HMGetCurrentStageIdx();
            PhysType.HMStageType stageType = PhysDLL.HMGetStageType(stageIdx);
            int stageSequence = DORNEMEX.HeatHelper.FindStageSequenceIndex(stageType, stageIdx);
            if(stageType == PhysType.HMStageType.MAIN)
            {
                int total_main_stages = DORNEMEX.HeatHelper.GetNumberOfStagesByType(stageType);
                // Example with 4 mains: sequence 3 is the final and shows nothing, sequence 2 is
                // the B-main, and sequences 0 and 1 use the C/D sprite.
                if(stageSequence >= (total_main_stages-1))
                {   //final
                    //none
                }
                else if(stageSequence == (total_main_stages -2))
                {
                    //B-Main
                    image_sprite = m_b_main_image;
                }
                else if(stageSequence < (total_main_stages -2))
                {
                    //C/D - main
                    image_sprite = m_cd_main_image;
                }
            }
            else if(stageType == PhysType.HMStageType.QUALIFY_DASH)
            {
                image_sprite = m_qualify_dash_image;
            }
            else if(stageType == PhysType.HMStageType.QUALIFY && stageSequence >= 0 && stageSequence < m_heat_images.Length)
            {
                image_sprite = m_heat_images[stageSequence];
            }
        }

        // With no sprite, the image and every label are deactivated so the panel leaves nothing
        // behind.
        if(image_sprite == null)
        {   //hide yourself
            m_image_display.gameObject.SetActive(false);
            for (int i = 0; i < m_labels.Length; i++)
            {
                m_labels[i].gameObject.SetActive(false);
            }
        }
        else
        {
            m_image_display.gameObject.SetActive(true);
            for (int i = 0; i < m_labels.Length; i++)
            {
                m_labels[i].gameObject.SetActive(true);
            }
            m_image_display.sprite = image_sprite;
        }
    }

    void OnEnable()
    {
        init();
    }
}
