// Stand-in for the Facebook SDK types that the SDK's own files in src/Facebook refer to.
namespace Facebook.Unity
{
    internal interface IFacebook { }
    internal interface IFacebookCallbackHandler { }
    public interface IAppInviteResult : IResult { }
    public class AccessToken { }
}
