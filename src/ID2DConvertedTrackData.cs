/*
 * Adjusts AI and physics objects, and returns skill tables and track data, each chosen by league
 * type.
 */
using D2DConvertedDataWarehouse;
using DORNEMEX;

public interface ID2DConvertedTrackData {
   void TweakAI( AI o, LeagueType lt);
   void TweakPhysics( Physics o, LeagueType lt);
   SkillTable GetSkillTable( Skill s, LeagueType lt);
   ID2DLeagueSpecificTrackData GetLeagueSpecificTrackData( LeagueType lt);
}
