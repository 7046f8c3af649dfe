/*
 * Shows the options tab root once, after refreshing DLC, then ends the mode.
 */
using System.Collections;
using DORNEMEX.UI.Screens.Options_TabRoot;
using DORNEMEX.UI.Screens.Options_MachAdjustSettings;
namespace DORNEMEX.UI
{
	public class OptionsRunner : AModeRunner
	{
		enum STATE {
			OPTIONS_MENU,
			EXIT
		}

		public OptionsRunner() : base() { }
		
		/// <summary>
		/// The loop makes one pass: the menu state always moves to EXIT, and the trailing yield
		/// runs once before the loop ends.
		/// </summary>
		public override IEnumerator Run()
    {
			STATE state = STATE.OPTIONS_MENU;
			while (state != STATE.EXIT)
			{
				switch (state)
				{
				case STATE.OPTIONS_MENU:
					yield return DLCManager.UpdateDLC();

					Options_TabRootHandler options_handler = new Options_TabRootHandler(ScreenSource.OPTIONS);
					yield return MachUI.MachUIWindowManager.DoScreen(options_handler);

					state = STATE.EXIT;
					break;
				}

				yield return null;
			}
		}
	}
}
