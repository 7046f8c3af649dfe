namespace DORNEMEX.UI
{
    /// <summary>
    /// The decal bundles of the paint kit, by their place in its bundle list (a sprite finder's
    /// bundle index).
    /// </summary>
    public enum DecalAssetBundleIndex
    {
        DECAL_ASSET_NGMP_MAIN
    }
}
