/*
 * Builds car graphics for a track project. The shell comes from the global prefab warehouse using
 * the chassis name given at construction. Each wheel is also made by the warehouse, named after
 * its car and wheel index, and parented under the PhysX provider's runtime root object.
 */
using UnityEngine;

// This is the implementation of CarGraphicalObjectCreator to use in PhysicsDebugGui
// that resolves references like DORNEMEXPhysicsPrefabWarehouse, and DORNEMEXProviderManagr.
internal class TrackProjectCarGraphicalObjectCreator : ICarGraphicalObjectCreator
{
    private string m_chassis_name;

    public TrackProjectCarGraphicalObjectCreator(string chassis_name)
    {
        m_chassis_name = chassis_name;
    }

    GameObject ICarGraphicalObjectCreator.MakeCarShell(int car_idx)
    {
        return DORNEMEXPhysicsPrefabWarehouse.GetGlobal().InstantiateCarShellForTrackProject(m_chassis_name);
    }

    IGfxWheel ICarGraphicalObjectCreator.MakeCarWheel(int car_idx, int wheel_idx)
    {
        DORNEMEX.GfxWheelBehaviour ret = DORNEMEXPhysicsPrefabWarehouse.GetGlobal().InstantiateCarWheelForTrackProject();
        // The car index is zero-padded to two digits, so wheel 2 of car 5 is named "Wheel2 of
        // Car05".
        ret.gameObject.name = string.Format("Wheel{0} of Car{1:00}", wheel_idx, car_idx);
        GameObject a = DORNEMEXProviderManager.GetGlobal().GetPhysXProvider().GetRootRuntimeTree();
        // Parenting under the runtime root keeps every wheel grouped under one object in the scene
        // hierarchy.
        ret.transform.SetParent(a.transform);
        return ret;
    }

}
