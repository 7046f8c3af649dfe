/*
 * Describes one converted track by tuning the AI and Physics objects it is handed. It picks one of
 * three league-specific track data classes and builds a skill table that is the same for every
 * league.
 */
namespace D2DConvertedDataWarehouse
{
  internal class Date : ID2DConvertedTrackData
  {
    void ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt)
    {
      // Shared sprint tuning comes first; unlike Dandelion and Eggplant, no high-line call
      // follows.
      dst.SetSharedAITuning_Sprint();
      dst.SetAITuning_Lookahead(0.3f, 1f);
      dst.SetAITuning_MoveoutAndPushout(1f, 0.5f);
    }
    void ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt)
    {
      dst.SetSharedPhysicsTuning(lt);
      dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
      dst.SetQualifyStart_Player(Physics.QualifyStartType.SLOW);
      dst.SetAidsAndCompounds(lt);
      // The spotter targets are 9.6 for CUP, 10.1 for XFINITY and 9.5 for TRUCK; this method sets
      // none for other leagues.
      switch (lt)
      {
        case DORNEMEX.LeagueType.CUP: dst.SetSpotterTimeToBeat(9.6f); break;
        case DORNEMEX.LeagueType.XFINITY: dst.SetSpotterTimeToBeat(10.1f); break;
        case DORNEMEX.LeagueType.TRUCK: dst.SetSpotterTimeToBeat(9.5f); break;
        default: break;
      }
    }
    ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt)
    {
      switch (lt) {
        case DORNEMEX.LeagueType.CUP: return new DateSprint410TrackData();
        case DORNEMEX.LeagueType.XFINITY: return new DateSprint305TrackData();
        case DORNEMEX.LeagueType.TRUCK: return new DateSprintMidgetTrackData();
        // Any league without its own class yields null.
        default: return null;
      }
    }
    SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt)
    {
      return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
    }
  }
} // end of namespace D2DConvertedDataWarehouse
