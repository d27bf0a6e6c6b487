// Stand-in for the Facebook SDK for Unity (not the real SDK): Graph API request methods.
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
