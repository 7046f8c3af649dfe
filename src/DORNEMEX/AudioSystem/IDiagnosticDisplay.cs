namespace DORNEMEX.AudioSystem {
	/// <summary>
	/// One diagnostics panel, shown with its hot key.
	/// </summary>
	public interface IDiagnosticDisplay {
		// This is the title that will appear during help text
		string GetTitle ();
		
		// This is all the diagnostics context stuffs, lablels, titles, sliders, toggles
		void ShowDiagnostics(IDiagnosticOutputContext output);

		// Usually it's a debug key, like F2
		DORNEMEX.Input.DORNEMEXKeyCode GetHotKey ();
	}
}
