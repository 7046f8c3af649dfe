/// <summary>
/// A standings visual that reports whether the player is sorted in and accepts a request to skip
/// its animation.
/// </summary>
public interface ISeasonStandingsVisualElement {
   bool IsPlayerSortedIntoStandings();
   void PleaseSkipAnimation();
}
