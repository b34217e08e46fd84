/*
 * Result of an app request, exposing its ID and recipient identifier strings.
 */
using System.Collections.Generic;

namespace Facebook.Unity
{
    using System.Collections.Generic;

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }

        IEnumerable<string> To { get; }
    }
}
