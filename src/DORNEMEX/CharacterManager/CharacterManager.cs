using System.Collections;
using DORNEMEX.Utility;
using UnityEngine;

namespace DORNEMEX.CharacterManager
{
    /// <summary>
    /// Makes the driver characters from the character loader's assets: the one edited in the
    /// character creator and the ones animated in cut scenes. The character creator makes a manager
    /// for its stay and cleans it up on leaving; the loader and its saved character outlive it, so
    /// characters can be made after the creator is gone.
    /// </summary>
    public class CharacterManager : ICharacterInstanceManager
    {
        private const string BODY_MATERIAL_PREFIX = "L_Body";
        private const string HAT_MATERIAL_PREFIX = "L_Hat";

        private static readonly CharacterLoader s_loader = new CharacterLoader();
        private static CharacterManager s_instance;

        private Texture m_outfit_override;
        private Texture m_hat_override;

        public CharacterManager()
        {
            s_instance = this;
        }

        private static ICharacterInstanceManager get_instance_manager()
        {
            if (s_instance == null)
            {
                s_instance = new CharacterManager();
            }
            return s_instance;
        }

        /// <summary>
        /// Loads the character creator's assets; edit characters can be made once
        /// IsReadyToProvideAssets is true.
        /// </summary>
        public static IEnumerator SetupForEdit()
        {
            yield return s_loader.SetupForEdit();
        }

        public static bool IsReadyToProvideAssets()
        {
            return s_loader.IsReady();
        }

        /// <summary>
        /// Keeps the character as it is now for characters made later, after the creator's assets
        /// are released.
        /// </summary>
        public static void SaveCharacterAssets(CharacterState character_state)
        {
            s_loader.SaveCharacterAssets(character_state);
        }

        /// <summary>
        /// The character to edit, dressed as character_state says. Its GameObject has the
        /// Animator the head turns play on.
        /// </summary>
        public static ICharacterEditInstance CreateEditCharacter(CharacterState character_state)
        {
            GameObject go = s_loader.MakeAnimCharacter(0, CharacterType.CT_EDITOR);
            CharacterEditInstance instance = go.AddComponent<CharacterEditInstance>();
            instance.SetMaterialManager(new MaterialManager<SkinnedMeshRenderer>(go));
            instance.SetEditInstanceManager(get_instance_manager());

            ICharacterEditInstance edit_instance = instance;
            edit_instance.UpdateCharacter(character_state);
            return edit_instance;
        }

        /// <summary>
        /// A character for the given viewport, dressed in the saved character's body and hat.
        /// </summary>
        public static ICharacterInstance CreateCharacter(CharacterType type, int viewport_idx)
        {
            GameObject go = s_loader.MakeAnimCharacter(viewport_idx, type);
            MaterialManager<SkinnedMeshRenderer> material_manager = new MaterialManager<SkinnedMeshRenderer>(go);

            Material body = s_loader.MakeMaterial(MatCategories.Body, 0);
            if (body != null)
            {
                material_manager.SwapMaterial(BODY_MATERIAL_PREFIX, body);
            }

            Material hat = s_loader.MakeMaterial(MatCategories.Hat, 0);
            if (hat != null)
            {
                material_manager.SwapMaterial(HAT_MATERIAL_PREFIX, hat);
            }

            CharacterInstance instance = go.AddComponent<CharacterInstance>();
            instance.SetMaterialManager(material_manager);
            return instance;
        }

        /// <summary>
        /// The outfit texture the paint kit renders goes on every outfit material.
        /// </summary>
        public void OverrideOutfit(Texture t)
        {
            m_outfit_override = t;
            s_loader.OverrideBodyMaterial(t);
        }

        public void OverrideHat(Texture t)
        {
            m_hat_override = t;
            s_loader.OverrideHatMaterial(t);
        }

        /// <summary>
        /// Releases the creator's assets; the saved character stays.
        /// </summary>
        public IEnumerator CleanUp()
        {
            yield return s_loader.ReleaseAssets(false);
            m_outfit_override = null;
            m_hat_override = null;
            if (s_instance == this)
            {
                s_instance = null;
            }
        }

        /// <summary>
        /// Puts the outfit and hat materials of the state's styles on the character, with the
        /// override textures on them when there are any.
        /// </summary>
        void ICharacterInstanceManager.UpdateCharacter(UpdateCharacterParams ucp)
        {
            CharacterState cs = ucp.characterState;

            Material body = s_loader.MakeMaterial(MatCategories.Body, cs.OutfitMatIdx);
            if (body != null)
            {
                if (m_outfit_override != null)
                {
                    body.mainTexture = m_outfit_override;
                }
                ucp.materialManager.SwapMaterial(BODY_MATERIAL_PREFIX, body);
            }

            Material hat = s_loader.MakeMaterial(MatCategories.Hat, cs.HatMatIdx);
            if (hat != null)
            {
                if (m_hat_override != null)
                {
                    hat.mainTexture = m_hat_override;
                }
                ucp.materialManager.SwapMaterial(HAT_MATERIAL_PREFIX, hat);
            }
        }
    }
}
