// SKELETON
public class DORNEMEXTrackRatingController
{
}
