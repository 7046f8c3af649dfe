/*
 * Drives the character shown in the character editor: it shows or hides the object, forwards state
 * changes together with its material manager and animator to the instance manager, and turns the
 * head through animator triggers. TurnHeadSide starts a short countdown that Update runs down each
 * frame. When the countdown expires, every trigger is reset and TAKE_SNAPSHOT is set.
 * SetMaterialManager and SetEditInstanceManager must be called first, because OnDestroy and the
 * animator paths use what they store.
 */
using DORNEMEX.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace DORNEMEX.CharacterManager
{
    public class CharacterEditInstance : MonoBehaviour, ICharacterEditInstance
    {
        private MaterialManager<SkinnedMeshRenderer> m_material_manager;
        private ICharacterInstanceManager m_character_instance_manager;

        private const int HEAD_TURN_LAYER = 0;
        private const float TURN_HEAD_DELAY = 0.2f;

        private const string TRIGGER_TAKE_SNAPSHOT = "TAKE_SNAPSHOT";

        private Animator m_animator;

        /// <summary>
        /// Seconds left before the side turn fires; 0 means nothing is pending.
        /// </summary>
        private float m_delay_turn_side = 0f;

        private bool m_head_is_forward = true;

        /// <summary>
        /// Name hashes of every trigger parameter on the animator, gathered so they can all be
        /// reset before a new trigger is set.
        /// </summary>
        private List<int> m_animator_triggers = new List<int>();

        public void SetMaterialManager(MaterialManager<SkinnedMeshRenderer> material_manager)
        {
            m_material_manager = material_manager;
        }

        /// <summary>
        /// Also caches the Animator on this object and records its trigger parameters; the list is
        /// cleared first so a second call does not duplicate hashes, and any pending head turn is
        /// cancelled.
        /// </summary>
        public void SetEditInstanceManager(ICharacterInstanceManager character_instance_manager)
        {
            m_character_instance_manager = character_instance_manager;
            m_animator = gameObject.GetComponent<Animator>();

            m_animator_triggers.Clear();

            for (int i = 0; i < m_animator.parameterCount; i++)
            {
                if (m_animator.parameters[i].type == AnimatorControllerParameterType.Trigger)
                {
                    m_animator_triggers.Add(m_animator.parameters[i].nameHash);
                }
            }

            m_delay_turn_side = 0f;
        }

        void ICharacterEditInstance.Hide()
        {
            gameObject.SetActive(false);
        }

        void ICharacterEditInstance.Show()
        {
            gameObject.SetActive(true);
        }

        void ICharacterEditInstance.UpdateCharacter(CharacterState character_state)
        {
            UpdateCharacterParams update_params = new UpdateCharacterParams();

            update_params.characterState = character_state;
            update_params.materialManager = m_material_manager;
            update_params.animator = m_animator;

            m_character_instance_manager.UpdateCharacter(update_params);
        }

        void Update()
        {
            if(m_delay_turn_side > 0f)
            {
                // Counts down by frame time; with the 0.2 s delay at 60 frames per second, the
                // trigger fires about twelve frames after TurnHeadSide.
                m_delay_turn_side -= Time.deltaTime;
                if(m_delay_turn_side <= 0f)
                {
                    m_delay_turn_side = 0f;
                    turn_immediate(TRIGGER_TAKE_SNAPSHOT, false);
                }
            }
        }

        void ICharacterEditInstance.TurnHeadSide()
        {
            m_delay_turn_side = TURN_HEAD_DELAY;
        }

        /// <summary>
        /// Clearing the countdown before it expires keeps the pending side turn from firing.
        /// </summary>
        void ICharacterEditInstance.TurnHeadFront()
        {
            m_delay_turn_side = 0f;
        }

		void ICharacterEditInstance.IntroAnimation()
		{ 
			// The third argument is a normalized start time, so the clip starts 20 percent of the
			// way through rather than after a 0.2 s delay.
			m_animator.Play("CharacterCreator_HeadTurnR", HEAD_TURN_LAYER, TURN_HEAD_DELAY); 
		}

		bool ICharacterEditInstance.isHeadForward()
		{
            return m_head_is_forward;
        }

        /// <summary>
        /// Resets every recorded trigger so only the one set next is pending; does nothing before
        /// an animator has been cached.
        /// </summary>
        private void clear_cam_animator_triggers()
        {
            if (m_animator != null)
            {
                for (int i = 0; i < m_animator_triggers.Count; i++)
                {
                    m_animator.ResetTrigger(m_animator_triggers[i]);
                }
            }
        }

        private void turn_immediate(string trigger_name, bool head_is_forward)
        {
            clear_cam_animator_triggers();
            m_head_is_forward = head_is_forward;
            m_animator.SetTrigger(trigger_name);
        }

        UnityEngine.GameObject ICharacterEditInstance.GetGameObject()
        {
            return gameObject;
        }

        /// <summary>
        /// Destroys the materials the manager created, then has Unity unload assets that are no
        /// longer referenced now those materials are gone.
        /// </summary>
        void OnDestroy()
        {
            m_material_manager.DestroyMaterials();
            Resources.UnloadUnusedAssets();
        }
	}
}
