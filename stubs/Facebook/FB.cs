// Stand-in of the Facebook SDK (Facebook.Unity.FB): init always works and login logs in one local user (id and name from the FB_USER_ID and FB_USER_NAME environment variables) whose friends are those of FB_USER_FRIENDS ("id:name,id:name", none by default); the Graph API answers from that user; requests and dialogs come back cancelled. Nothing goes to Facebook.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        static string UserId => Setting("FB_USER_ID", "10001");
        static string UserName => Setting("FB_USER_NAME", "Local Player");
        static string Setting(string name, string fallback) { string v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? fallback : v; }

        /// <summary>
        /// onHideUnity and authResponse are ignored, and onInitComplete runs before Init returns.
        /// The SDK calls onHideUnity when its own views cover the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// permissions are ignored, no dialog shows, and each call makes a new token. The SDK
        /// instead asks the user and grants only the permissions they accept.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken("local-" + Guid.NewGuid().ToString("N"), UserId);
            callback?.Invoke(new LoginResult(AccessToken.CurrentAccessToken));
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        /// <summary>
        /// method and formData are ignored, so a post answers like a get; the SDK sends both to the
        /// Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            callback?.Invoke(Graph(query ?? ""));
        }

        // me (or the user's id) answers the asked fields it knows, me/friends the setting's friends, a picture a blank texture; the rest is an error.
        static GraphResult Graph(string query)
        {
            if (!IsLoggedIn) return new GraphResult(null, "Not logged in");
            string[] parts = query.Split('?');
            List<string> path = parts[0].Split('/', StringSplitOptions.RemoveEmptyEntries).ToList();
            if (path.Count > 0 && path[0].StartsWith("v") && path[0].Contains('.')) path.RemoveAt(0);
            string[] fields = (parts.Length > 1 ? parts[1].Split('&') : new string[0]).Where(p => p.StartsWith("fields=")).SelectMany(p => Uri.UnescapeDataString(p.Substring(7)).Split(',')).ToArray();
            bool me = path.Count > 0 && (path[0] == "me" || path[0] == UserId);
            if (me && path.Count == 1)
            {
                var user = new Dictionary<string, object>();
                foreach (string f in fields.Length > 0 ? fields : new[] { "id", "name" })
                {
                    string field = f.Split('{', '.')[0].Trim();
                    if (field == "id") user["id"] = UserId;
                    else if (field == "name") user["name"] = UserName;
                    else if (field == "friends") user["friends"] = Friends();
                }
                return new GraphResult(user);
            }
            if (me && path.Count == 2 && path[1] == "friends") return new GraphResult(Friends());
            if (path.Count == 2 && path[1] == "picture") return new GraphResult(null, null, new Texture2D());
            return new GraphResult(null, "Unsupported Graph request: " + query);
        }

        static Dictionary<string, object> Friends()
        {
            List<object> friends = Setting("FB_USER_FRIENDS", "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split(':', 2))
                .Select(f => (object)new Dictionary<string, object> { ["id"] = f[0].Trim(), ["name"] = f.Length > 1 ? f[1].Trim() : "", ["installed"] = true,
                    ["picture"] = new Dictionary<string, object> { ["data"] = new Dictionary<string, object> { ["url"] = "" } } }).ToList();
            return new Dictionary<string, object> { ["data"] = friends, ["summary"] = new Dictionary<string, object> { ["total_count"] = friends.Count } };
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            callback?.Invoke(new AppRequestResult());
        }
    }
}
