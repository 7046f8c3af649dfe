/*
 * A mutable struct that ties a persona id and league to a bundle and to headshot, team logo and
 * car number asset names.
 */
using DORNEMEX;

public struct PersonaAssetConfig {
   public PersonaId _id;
   public LeagueType _league;
   public string _bundle_name;
   public string _headshot_name;
   public string _team_logo_name;
   public string _car_number_name;
}
