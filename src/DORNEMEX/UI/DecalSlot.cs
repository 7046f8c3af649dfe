namespace DORNEMEX.UI
{
    /// <summary>
    /// The decal slots of a car's paint kit definition, in the order of its decals
    /// (PaintKitCarTextureBuilder.DecalCarGraphicGroups), and the car number after them.
    /// </summary>
    public enum DecalSlot
    {
        SLOT_HOOD,
        SLOT_DECKLID,
        SLOT_REAR_TV,
        SLOT_FRONT_WHEEL,
        SLOT_REAR_WHEEL,
        SLOT_NUMBER
    }
}
