/*
 * Pairs a persona with the IPersona that replaces it in a roster.
 */
namespace DORNEMEX.Game {

	public struct PersonaProxy {
		public IPersona persona;
		public IPersona ProxyPersona;
	}
}
