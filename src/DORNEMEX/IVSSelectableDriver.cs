namespace DORNEMEX {
	// an interface for anything that can show preview information on the VS Menu driver select
	// right now it is garage(nascar, truck, dirt)vehicle. they display their default
	// stability upgrade data
	// this updates their stability risk graph bar view.
	public interface IVSSelectableDriver {
		/// <summary>
		/// Updates the driver's preview for the given focus state.
		/// </summary>
		void SetFocus(VSSelectDriver.FocusType s);
	}
}
