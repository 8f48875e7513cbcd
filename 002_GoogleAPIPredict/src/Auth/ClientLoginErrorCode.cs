namespace Google.API.Predict.Auth
{
	/// <summary>
	/// Members take implicit values in declaration order, so inserting or reordering one changes
	/// the number of every member after it.
	/// </summary>
	public enum ClientLoginErrorCode
	{
		/// <summary>
		/// The first member is 0, so an unset or default code reads as None.
		/// </summary>
		None,
		/// <summary>
		/// Parameters to ClientLogin failed to respect formatting rules.
		/// </summary>
		NoData,
		/// <summary>
		/// Unknown email address.
		/// </summary>
		NoAuth,
		/// <summary>
		/// Incorrect username or password.
		/// </summary>
		BadAuthentication,
		/// <summary>
		/// Account email address has not been verified.
		///  The user will need to access their Google account directly to resolve the issue before logging in using a non-Google application.
		/// </summary>
		NotVerified,
		/// <summary>
		/// The user has not agreed to terms.
		///  The user will need to access their Google account directly to resolve the issue before logging in using a non-Google application.
		/// </summary>
		TermsNotAgreed,
		/// <summary>
		/// A CAPTCHA is required.
		///  (A response with this error code will also contain an image URL and a CAPTCHA token.)
		/// </summary>
		CaptchaRequired,
		/// <summary>
		/// Unknown sits mid-list; moving it shifts AccountDeleted and every later value.
		/// </summary>
		Unknown,
		/// <summary>
		/// The user account has been deleted.
		/// </summary>
		AccountDeleted,
		/// <summary>
		/// The user account has been disabled.
		/// </summary>
		AccountDisabled,
		/// <summary>
		/// The user's access to the specified service has been disabled
		///  (the account itself may still be valid).
		/// </summary>
		ServiceDisabled,
		/// <summary>
		/// The service is not available; try again later.
		/// </summary>
		ServiceUnavailable
	}
}
