/// <summary>
/// Result of a Facebook login: result 1 success, -1 failed or cancelled, -2 logged in twice.
/// </summary>
public class FBCallBackData
{
    public string id = string.Empty;
    public string name = string.Empty;
    public int result;
}
