// SKELETON
public class DORNEMEXPhysicsPrefabWarehouse
{
}
