/*
 * Result of a share, which carries the resulting post ID.
 */
namespace Facebook.Unity
{
    public interface IShareResult : IResult
    {
        string PostId { get; }
    }
}
