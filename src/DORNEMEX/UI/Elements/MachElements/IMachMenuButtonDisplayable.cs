using DORNEMEX.GameState;
using UnityEngine;

namespace DORNEMEX.UI.Elements.MachElements
{
	/// <summary>
	/// What a list visual reads from its data element: an id, the display values and the enabled,
	/// selectable, visible and blank-line flags. AMachListDataElement is the usual implementation.
	/// </summary>
	public interface IMachMenuButtonDisplayable
	{
		string GetId();

		string GetLabel();
		string GetLabel2();
		string GetLabel3();
		string GetLabel4();
		string GetLabel5();

		float GetFloatValue();

		string GetTitle();
		string GetSubHeading();

		Sprite GetImage();
		Sprite GetImage2();

		bool GetBool();
		bool GetBool2();
		bool GetBool3();
		bool GetBool4();
		bool GetBool5();
		bool GetBool6();
		bool GetBool7();
		bool GetBool8();
		bool GetBool9();
		bool GetBool10();
		bool GetBool11();

		Color GetColor();

		int GetInt();
		int GetInt2();
		int GetInt3();
		int GetInt4();
		int GetInt5();
		int GetInt6();
		int GetInt7();
		int GetInt8();
		int GetInt9();
		int GetInt10();

		TeamId GetTeamId();
		ISeasonProgress GetSeasonProgress();
		ISeasonProgressViewModel GetSeasonProgressViewModel();
		ChassisWorkPlanDisplay GetWorkPlanDisplay();
		CarPartDisplay GetCarPartDisplay();
		PerDifficultyData[] GetPDD();

		void SetIsEnabled(bool is_enabled);
		void SetIsSelectable(bool is_selectable);
		void SetIsVisible(bool is_visible);
		void SetIsBlankLine(bool is_blank_line);

		bool IsEnabled();
		bool IsSelectable();
		bool IsVisible();
		bool IsBlankLine();
	}
}
