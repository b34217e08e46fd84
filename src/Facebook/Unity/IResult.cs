using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Every result interface here extends this one, so the error and cancel checks apply to each
    /// of them.
    /// </summary>
    public interface IResult
    {
        // Error reason
        string Error { get; }

        // Parsed result dictionary
        IDictionary<string, object> ResultDictionary { get; }

        // Raw result from the backend
        string RawResult { get; }

        // Whether the user cancelled an action
        bool Cancelled { get; }
    }
}
