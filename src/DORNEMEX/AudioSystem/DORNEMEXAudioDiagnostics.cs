namespace DORNEMEX.AudioSystem
{
    /// <summary>
    /// Audio diagnostics panels draw through an IDiagnosticOutputContext; a scrolling graph shows
    /// the recent history of one value.
    /// </summary>
    public class DORNEMEXAudioDiagnostics
    {
        public interface IScrollingGraph
        {
            string GetLabel();

            /// <summary>
            /// The samples kept, oldest first.
            /// </summary>
            int GetSampleCount();
            float GetSample(int i);

            float GetMin();
            float GetMax();
        }
    }
}
