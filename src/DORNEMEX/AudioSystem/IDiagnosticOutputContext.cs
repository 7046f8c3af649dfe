namespace DORNEMEX.AudioSystem {
	// Free IMGUI abstraction interface like an island
	/// <summary>
	///  Ont forget to add new code to *GUIOutputContext
	/// </summary>
	public interface IDiagnosticOutputContext {
		/// <summary>
		/// The three PrintLn calls give plain, bold and highlighted lines.
		/// </summary>
		void PrintLn(string s);
		void PrintLnBold(string s);
		void PrintLnHilite(string s);
		
		void NewColumn (string s);

		// Width and position is driven by the width and hieght of the box passed
		void ValueGraph (string label, float t);
		/// <summary>
		/// Graph for values that can fall on either side of zero.
		/// </summary>
		void ThruZeroValueGraph (string label, float t);

		void DrawScrollingGraph (DORNEMEXAudioDiagnostics.IScrollingGraph graph);

		// lables on a shared column can obscure serious parts of the panel
		// please override the width
		void BeginOverrideGraphLabelWidth (string s);
		/// <summary>
		/// Must be paired with BeginOverrideGraphLabelWidth.
		/// </summary>
		void EndOverrideGraphLabelWidth ();

		// Controls
		bool Toggle (string label, bool state, DORNEMEX.Input.DORNEMEXKeyCode hotkey);
		/// <summary>
		/// Returns the possibly changed value; the caller must store it back.
		/// </summary>
		float HSlider (string label, float value, float min, float max, float step, string format, DORNEMEX.Input.DORNEMEXKeyCode activation_key);
	}
}
