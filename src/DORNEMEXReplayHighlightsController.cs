// SKELETON
public class DORNEMEXReplayHighlightsController
{
}
