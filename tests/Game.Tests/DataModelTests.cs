using DORNEMEX;
using DORNEMEX.TrackData;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Rules of the league data model that the data lists and the career rest on.
    /// </summary>
    public class DataModelTests
    {
        [Fact]
        public void PlayerPersonaIdsAreToldApartFromDataPersonas()
        {
            Assert.True(PersonaId.IsCustomPersonaId(PersonaId.CUSTOM_PLAYER_ID));
            Assert.True(PersonaId.IsCustomPersonaId(PersonaId.CustomPersonaIds[0]));
            Assert.False(PersonaId.IsCustomPersonaId(PersonaId.CAREER_PERSONA_ID));
            Assert.True(PersonaId.IsPlayerPersonaId(PersonaId.CAREER_PERSONA_ID));
            Assert.True(PersonaId.IsValid(PersonaId.CAREER_PERSONA_ID));
            Assert.False(PersonaId.IsValid(null));
            Assert.False(PersonaId.IsValid(new PersonaId()));
            Assert.NotEqual(PersonaId.GetCustomPersonaResourcePersonaId(LeagueType.CUP), PersonaId.GetCustomPersonaResourcePersonaId(LeagueType.TRUCK));
        }

        [Fact]
        public void DirtTrackTypesMapToTheirPavedTypes()
        {
            Assert.Equal(TrackType.SHORT, TrackDataUtil.GetTrackTypeIgnoringDirtBit(TrackType.DIRT_SHORT));
            Assert.Equal(TrackType.SPEEDWAY, TrackDataUtil.GetTrackTypeIgnoringDirtBit(TrackType.DIRT_LONG));
            Assert.Equal(TrackType.ROAD, TrackDataUtil.GetTrackTypeIgnoringDirtBit(TrackType.DIRT_ROAD));
            Assert.True(TrackDataUtil.IsTrackTypeDirt(TrackType.DIRT_LONG));
            Assert.False(TrackDataUtil.IsTrackTypeDirt(TrackType.SUPERSPEEDWAY));
            Assert.True((int)TrackType.DIRT < (int)TrackType.NUM_TRACK_TYPES);
        }

        [Fact]
        public void SeasonDatesOrderByYearMonthDay()
        {
            SeasonEvent.Date feb = new SeasonEvent.Date(2017, 2, 27);
            SeasonEvent.Date mar = new SeasonEvent.Date(2017, 3, 5);
            Assert.True(feb.Compare(mar) < 0);
            Assert.True(mar.Compare(feb) > 0);
            Assert.Equal(0, mar.Compare(new SeasonEvent.Date(2017, 3, 5)));
        }

        [Fact]
        public void BogusSkillRanksLast()
        {
            AISkill s = AISkill.CreateBogus();
            Assert.True(s.GetRank(DriverRankingCategory.DRC_SPEEDWAY) > new AISkill().GetRank(DriverRankingCategory.DRC_SPEEDWAY));
        }
    }
}
