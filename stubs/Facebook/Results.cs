// Stand-in of the Facebook SDK's result types: plain holders of what the local stand-in answers, implementing the game's own result interfaces (src/Facebook/Unity/ResultInterfaces.cs).
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    internal class ResultBase : IResult
    {
        internal ResultBase(IDictionary<string, object> dictionary, string error = null, bool cancelled = false)
        {
            ResultDictionary = dictionary; Error = error; Cancelled = cancelled;
            // RawResult is built here from the dictionary, the error or the cancel flag, whereas
            // the SDK's result keeps the raw text the platform returned.
            RawResult = dictionary != null ? System.Text.Json.JsonSerializer.Serialize(dictionary) : error != null ? "{\"error\":" + System.Text.Json.JsonSerializer.Serialize(error) + "}" : cancelled ? "{\"cancelled\":true}" : "";
        }
        public string Error { get; }
        public IDictionary<string, object> ResultDictionary { get; }
        public string RawResult { get; }
        public bool Cancelled { get; }
    }

    internal class LoginResult : ResultBase, ILoginResult
    {
        internal LoginResult(AccessToken token) : base(new Dictionary<string, object> { ["user_id"] = token.UserId, ["access_token"] = token.TokenString }) { AccessToken = token; }
        public AccessToken AccessToken { get; }
    }

    internal class GraphResult : ResultBase, IGraphResult
    {
        internal GraphResult(IDictionary<string, object> dictionary, string error = null, Texture2D texture = null) : base(dictionary, error)
        {
            Texture = texture;
            if (dictionary != null && dictionary.TryGetValue("data", out object data)) ResultList = data as IList<object>;
        }
        public IList<object> ResultList { get; }
        public Texture2D Texture { get; }
    }

    internal class AppRequestResult : ResultBase, IAppRequestResult
    {
        internal AppRequestResult() : base(null, null, true) { }
        public string RequestID => null;
        public IEnumerable<string> To => new string[0];
    }

    // Named by the game's internal handler interfaces (src/Facebook/Unity/Mobile); nothing calls them.
    internal interface IFacebookCallbackHandler { }
    internal interface IFacebookResultHandler { }
    internal class ResultContainer { }
}
