/*
 * A read-only contract for one car appearance: its id, league, bundle name, asset names for paint,
 * maps, helmet and uniform, its number and number sprite, its model, and its tire and spoiler
 * colors.
 */
using UnityEngine;
using DORNEMEX;
using DORNEMEX.CarManager;

public interface ICarAppearanceLoaderInfo {

   CarAppearanceId id {get;}
   LeagueType league {get;}
   string bundleName {get;}
   string warWagonPrimary {get;}
   string warWagonLogo {get;}
   string pitCrewUniform {get;}
   string helmetName {get;}
   string paintjobName {get;}
   string displayName {get;}
   string matmapName {get;}
   string combinedmapName {get;}
   string normalmapName {get;}
   int carNumber {get;}
   string carNumberSprite {get;}
   CarModel carModel {get;}
   string tireColor {get;}
   Color spoilerColor {get;}
}
