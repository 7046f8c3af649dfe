/*
 * Describes one converted track by tuning the AI and Physics objects it is handed. It maps the
 * CUP, XFINITY and TRUCK leagues to their own track data and gives every league the same Normal
 * skill table.
 */
namespace D2DConvertedDataWarehouse
{
  internal class Eggplant : ID2DConvertedTrackData
  {
    void ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt)
    {
      dst.SetSharedAITuning_Sprint();
      // Lookahead runs from 0.5 to 0.8, a narrower spread than Dandelion's 0.4 to 1 or Date's 0.3
      // to 1.
      dst.SetAITuning_Lookahead(0.5f, 0.8f);
      dst.SetAITuning_MoveoutAndPushout(1f, 0.5f);
      dst.SetAITuning_HighLine(1f);
    }
    void ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt)
    {
      dst.SetSharedPhysicsTuning(lt);
      dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
      // The player gets a FAST qualifying start here, where Dandelion and Date use SLOW.
      dst.SetQualifyStart_Player(Physics.QualifyStartType.FAST);
      dst.SetAidsAndCompounds(lt);
      // The spotter targets are 9 for CUP, 9.4 for XFINITY and 9.1 for TRUCK; this method sets
      // none for other leagues.
      switch (lt)
      {
        case DORNEMEX.LeagueType.CUP: dst.SetSpotterTimeToBeat(9f); break;
        case DORNEMEX.LeagueType.XFINITY: dst.SetSpotterTimeToBeat(9.4f); break;
        case DORNEMEX.LeagueType.TRUCK: dst.SetSpotterTimeToBeat(9.1f); break;
        default: break;
      }
    }
    ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt)
    {
      switch (lt) {
        case DORNEMEX.LeagueType.CUP: return new EggplantSprint410TrackData();
        case DORNEMEX.LeagueType.XFINITY: return new EggplantSprint305TrackData();
        case DORNEMEX.LeagueType.TRUCK: return new EggplantSprintMidgetTrackData();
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
