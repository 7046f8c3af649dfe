// SKELETON
public class DORNEMEXForcedTrackRatingManager
{
}
