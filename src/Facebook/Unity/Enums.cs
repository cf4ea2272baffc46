/*
 * Small option sets for platform, HTTP verb, action type and share dialog mode.
 */
namespace Facebook.Unity
{
	/// <summary>
	/// Unknown is zero, so it is the default for an unset value.
	/// </summary>
	internal enum FacebookUnityPlatform
	{
		Unknown,
		Android,
		IOS,
		WebGL,
		WebPlayer,
	}

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE,
	}

	public enum OGActionType
	{
		SEND,
		ASKFOR,
		TURN,
	}

	public enum ShareDialogMode
	{
		AUTOMATIC,
		NATIVE,
		WEB,
		FEED,
	}
}
