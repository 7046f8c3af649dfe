/*
 * Describes one converted track. It tunes the AI and Physics objects it is handed, picks
 * league-specific track data, and builds skill tables, with each choice keyed on the league type.
 */
namespace D2DConvertedDataWarehouse
{
  internal class Dandelion : ID2DConvertedTrackData
  {
    void ID2DConvertedTrackData.TweakAI(AI dst, DORNEMEX.LeagueType lt)
    {
      // Shared sprint tuning is applied before the track-specific lookahead, moveout/pushout and
      // high-line calls below.
      dst.SetSharedAITuning_Sprint();
      dst.SetAITuning_Lookahead(0.4f, 1f);
      dst.SetAITuning_MoveoutAndPushout(0.5f, 0.5f);
      dst.SetAITuning_HighLine(4f);
    }
    void ID2DConvertedTrackData.TweakPhysics(Physics dst, DORNEMEX.LeagueType lt)
    {
      dst.SetSharedPhysicsTuning(lt);
      dst.SetSurfaceBumpiness(Physics.SurfaceBumpiness.HIGH);
      dst.SetQualifyStart_Player(Physics.QualifyStartType.SLOW);
      dst.SetAidsAndCompounds(lt);
      // Among Dandelion, Date and Eggplant, only this track also asks for the slow-lap-time AI
      // physics help.
      dst.SetAIPhysHelp_SlowLapTimes(lt);
      // Each league gets its own spotter target, e.g. 12.9 for XFINITY; for any other league this
      // method sets no spotter time.
      switch (lt)
      {
        case DORNEMEX.LeagueType.CUP: dst.SetSpotterTimeToBeat(12.1f); break;
        case DORNEMEX.LeagueType.XFINITY: dst.SetSpotterTimeToBeat(12.9f); break;
        case DORNEMEX.LeagueType.TRUCK: dst.SetSpotterTimeToBeat(12.4f); break;
        default: break;
      }
    }
    ID2DLeagueSpecificTrackData ID2DConvertedTrackData.GetLeagueSpecificTrackData(DORNEMEX.LeagueType lt)
    {
      switch (lt) {
        case DORNEMEX.LeagueType.CUP: return new DandelionSprint410TrackData();
        case DORNEMEX.LeagueType.XFINITY: return new DandelionSprint305TrackData();
        case DORNEMEX.LeagueType.TRUCK: return new DandelionSprintMidgetTrackData();
        // Leagues other than CUP, XFINITY and TRUCK get null, so callers have to handle a missing
        // entry.
        default: return null;
      }
    }
    SkillTable ID2DConvertedTrackData.GetSkillTable(Skill s, DORNEMEX.LeagueType lt)
    {
      // The league is ignored here, so every league gets the same auto-built table with Normal
      // modifiers.
      return SkillTable.MakeMinMaxAuto(s, DifficultyModifier.Normal, RangeModifier.Normal);
    }
  }
} // end of namespace D2DConvertedDataWarehouse
