/*
 * These are the result contracts given to FacebookDelegate callbacks. IResult carries the error,
 * the cancel flag, the raw text and a parsed dictionary. Each narrower interface adds the fields
 * for one kind of call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }

		IDictionary<string, object> ResultDictionary { get; }

		string RawResult { get; }

		bool Cancelled { get; }
	}

	/// <summary>
	/// Adds a callback id and is visible only inside the library.
	/// </summary>
	internal interface IInternalResult : IResult
	{
		string CallbackId { get; }
	}

	public interface IAccessTokenRefreshResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IAppLinkResult : IResult
	{
		string Url { get; }

		string TargetUrl { get; }

		string Ref { get; }

		IDictionary<string, object> Extras { get; }
	}

	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }

		IEnumerable<string> To { get; }
	}

	public interface IGraphResult : IResult
	{
		IList<object> ResultList { get; }

		/// <summary>
		/// Lets a graph result carry an image as well as parsed data.
		/// </summary>
		Texture2D Texture { get; }
	}

	public interface IGroupCreateResult : IResult
	{
		string GroupId { get; }
	}

	public interface IPayResult : IResult
	{
		long ErrorCode { get; }
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}
}
