namespace DORNEMEX.UI
{
    /// <summary>
    /// The decal sets of the main decal bundle a career car takes its decals from (a sprite
    /// finder's set): the sponsor logos a career team runs are the imported decals of set 3, the
    /// set SponsorManager finds the sponsors' logos in.
    /// </summary>
    public enum DecalSet
    {
        DECAL_SET_CAREER_SPONSORSHIP = 3
    }
}
