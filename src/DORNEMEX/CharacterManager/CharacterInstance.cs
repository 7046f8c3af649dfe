/*
 * Exposes a spawned character's GameObject through ICharacterInstance and owns its material
 * manager, whose materials are destroyed with the object, so SetMaterialManager must be called
 * before destruction.
 */
using DORNEMEX.Utility;
using UnityEngine;

namespace DORNEMEX.CharacterManager
{
    public class CharacterInstance : MonoBehaviour, ICharacterInstance
    {
        private MaterialManager<SkinnedMeshRenderer> m_material_manager;

        public void SetMaterialManager(MaterialManager<SkinnedMeshRenderer> material_manager)
        {
            m_material_manager = material_manager;
        }

        void ICharacterInstance.Play()
        {
        }

        void ICharacterInstance.Hide()
        {
        }

        void ICharacterInstance.Show()
        {
        }

        UnityEngine.GameObject ICharacterInstance.GetGameObject()
        {
            return gameObject;
        }

        void OnDestroy()
        {
            m_material_manager.DestroyMaterials();
        }
    }
}
