using DORNEMEX;

/// <summary>
/// An indexed list of past seasons that adds entries and loads or exports untyped save data.
/// </summary>
public interface IHistoricSeasons {

   void AddPastSeason(HistoricSeasonData season );
   int Count();
   HistoricSeasonData GetPastSeason(int idx );
   bool NotifyLoad( object save);
   object GetSaveData();
}
