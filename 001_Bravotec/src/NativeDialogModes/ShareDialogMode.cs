namespace NativeDialogModes {
	/// <summary>
	/// The way in which the share dialog will be shown.
	/// AUTOMATIC = The OS will decide to use whatever is most appropriate
	/// NATIVE    = Uses the native platform sharing API (e.g. Share option sheet in iOS).
	///             This will not work if you integrate canvas, so this option is only valid for android demo app
	/// WEB       = Uses the Facebook built-in WebKit browser (deprecated in iOS 7, no sharing on android).
	/// FEED      = Uses the Feed Dialog which is less feature-rich than the native sharing option.
	/// </summary>
	public enum ShareDialogMode {
		/// <summary>
		/// AUTOMATIC is 0 and is what an unset field holds; adding a member earlier in the list
		/// renumbers every member after it.
		/// </summary>
		AUTOMATIC, 
		NATIVE, 
		WEB, 
		FEED
	}
}
