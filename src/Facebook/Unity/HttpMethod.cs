/*
 * HTTP verbs for requests: GET, POST and DELETE, with GET as the default.
 */
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }
}
