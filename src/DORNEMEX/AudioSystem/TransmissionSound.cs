/*
 * Transmission sound choices IN and OUT, with MAX equal to 2.
 */
namespace DORNEMEX.AudioSystem {
	public enum TransmissionSound
    {
		IN,
		OUT,
		MAX,
    }
}
