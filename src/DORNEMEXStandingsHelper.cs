using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Fills the standings rows of a race-day standings panel. The rows are the children "Row1" to
/// "RowN" of the attach point; each row may hold the texts "Pos", "DriverName", "Points" and
/// "Wins", the image "CarNumber", and for the playoffs the texts "PlusMinus" and
/// "PlayoffPoints" and the object "Advancing". Missing rows and children are skipped; rows past
/// the end of the standings are blanked.
/// </summary>
public class DORNEMEXStandingsHelper : MonoBehaviour
{
    private static T find_child<T>(Transform row, string name) where T : Component
    {
        Transform child = row.Find(name);
        return child != null ? child.GetComponent<T>() : null;
    }

    private static void set_text(Transform row, string name, string text)
    {
        TextMeshProUGUI t = find_child<TextMeshProUGUI>(row, name);
        if (t != null)
        {
            t.text = text;
        }
    }

    public void GetStandingsRows(SeasonStandingsHelper.DriverStandingsInfo[] standings, GameObject attach_point, int row_count, bool is_chase)
    {
        for (int i = 0; i < row_count; ++i)
        {
            Transform row = attach_point.transform.Find("Row" + (i + 1));
            if (row == null)
            {
                continue;
            }

            SeasonStandingsHelper.DriverStandingsInfo info = i < standings.Length ? standings[i] : null;
            bool has_info = info != null;

            set_text(row, "Pos", has_info ? info.position.ToString() : string.Empty);
            set_text(row, "DriverName", has_info ? info.driver : string.Empty);
            set_text(row, "Points", has_info ? info.championshipPoints.ToString() : string.Empty);
            set_text(row, "Wins", has_info ? info.wins.ToString() : string.Empty);

            Image number = find_child<Image>(row, "CarNumber");
            if (number != null)
            {
                number.sprite = has_info ? info.numTexture : null;
                number.gameObject.SetActive(has_info && info.numTexture != null);
            }

            set_text(row, "PlusMinus", has_info && is_chase ? format_plus_minus(info.plusMinusPoints) : string.Empty);
            set_text(row, "PlayoffPoints", has_info && is_chase ? info.playoffPoints.ToString() : string.Empty);

            Transform advancing = row.Find("Advancing");
            if (advancing != null)
            {
                advancing.gameObject.SetActive(has_info && is_chase && info.advancing);
            }
        }
    }

    /// <summary>
    /// "+12", "-3", or "0".
    /// </summary>
    private static string format_plus_minus(int points)
    {
        return points > 0 ? "+" + points : points.ToString();
    }
}
