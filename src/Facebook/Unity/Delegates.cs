/*
 * Callback shapes: one takes an IResult, one a shown flag, one nothing.
 */
namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void InitDelegate();
}
