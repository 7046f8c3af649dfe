/*
 * Maps track names to factory delegates for converted track data, so a track object is only
 * constructed when it is looked up. GetAllTrackData builds a new array of name/factory pairs on
 * every call. GetTrackData scans that array with a case-insensitive comparison under the current
 * culture and invokes only the first matching factory. An unknown name is logged, passed to a
 * debug assertion and yields null.
 */
using System;

namespace D2DConvertedDataWarehouse {
  public class Finder {
    /// <summary>
    /// Pairs a lookup name with a delegate that creates the matching track object on demand.
    /// </summary>
    public class TrackData {
      public string name;
      public Func<ID2DConvertedTrackData> ctor;
    }

    /// <summary>
    /// Calls Equals on a, so a null a throws NullReferenceException. Because the comparison uses
    /// the current culture, matching of some letters can vary with the thread's culture settings.
    /// </summary>
    private static bool case_insensitive_equal(string a, string b){
      return (a.Equals(b,StringComparison.CurrentCultureIgnoreCase));
    }

    /// <summary>
    /// Each call allocates a new array and new delegates, but no track object is built until a ctor
    /// is invoked. Lookup goes by the name string, not the class name: "Vanilla" constructs Vanila.
    /// </summary>
    public static TrackData[] GetAllTrackData() {
      return (new TrackData[]{new TrackData(){name="Apricot",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Apricot());})},new TrackData(){name="Asparagus",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Asparagus());})},new TrackData(){name="Banana",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Banana());})},new TrackData(){name="Broccoli",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Broccoli());})},new TrackData(){name="Cabbage",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Cabbage());})},new TrackData(){name="CharlotteDirt",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new CharlotteDirt());})},new TrackData(){name="Cucumber",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Cucumber());})},new TrackData(){name="Dandelion",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Dandelion());})},new TrackData(){name="Date",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Date());})},new TrackData(){name="Eggplant",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Eggplant());})},new TrackData(){name="Eldora",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Eldora());})},new TrackData(){name="Endive",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Endive());})},new TrackData(){name="Fennel",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Fennel());})},new TrackData(){name="Fig",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Fig());})},new TrackData(){name="Grapefruit",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Grapefruit());})},new TrackData(){name="Honeydew",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Honeydew());})},new TrackData(){name="Iceburg",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Iceburg());})},new TrackData(){name="Jalapeno",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Jalapeno());})},new TrackData(){name="Jefferson",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Jefferson());})},new TrackData(){name="Kiwi",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Kiwi());})},new TrackData(){name="LasVegasDirt",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new LasVegasDirt());})},new TrackData(){name="Lemon",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Lemon());})},new TrackData(){name="Mushroom",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Mushroom());})},new TrackData(){name="Orange",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Orange());})},new TrackData(){name="Pumpkin",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Pumpkin());})},new TrackData(){name="RedRidge",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new RedRidge());})},new TrackData(){name="Rutabega",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Rutabega());})},new TrackData(){name="Solebury",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Solebury());})},new TrackData(){name="Spinach",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Spinach());})},new TrackData(){name="Tangerine",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Tangerine());})},new TrackData(){name="TexasDirt",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new TexasDirt());})},new TrackData(){name="Ugli",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Ugli());})},new TrackData(){name="Vanilla",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Vanila());})},new TrackData(){name="Watermelon",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Watermelon());})},new TrackData(){name="Xigua",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Xigua());})},new TrackData(){name="Yam",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Yam());})},new TrackData(){name="Zucchini",ctor=(Func<ID2DConvertedTrackData>)(() => {
        return (new Zucchini());})}});
    }

    /// <summary>
    /// Linear scan over every entry, costing one array build per call. trackname is the receiver in
    /// the comparison, so it must not be null. The first name that matches ignoring case wins, e.g.
    /// "eldora" returns a new Eldora. Each successful call constructs a fresh object.
    /// </summary>
    public static ID2DConvertedTrackData GetTrackData(string trackname) {
      int len;
      TrackData[] all;
      int i;
      all=GetAllTrackData();
      len=all.Length;
      for(i=0;i<len;  ++i){
        if(case_insensitive_equal(trackname,all[i].name)){
          return (all[i].ctor());}}
      // Reached only when no entry matched. The name is logged before the assertion, and the
      // method then returns null, which callers must check for.
      UnityEngine.Debug.Log(((object)(("can\'t find type for ")+trackname)));
      DORNEMEXDebug.Assert(false);
      return (null);
    }
  }
}
