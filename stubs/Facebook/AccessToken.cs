// Stand-in of the Facebook SDK's access token: the token of the one local user, made up at login (compiled into the game assembly, see src/Game.csproj).
namespace Facebook.Unity
{
    public class AccessToken
    {
        internal AccessToken(string tokenString, string userId) { TokenString = tokenString; UserId = userId; }
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; }
        public string UserId { get; }
    }
}
