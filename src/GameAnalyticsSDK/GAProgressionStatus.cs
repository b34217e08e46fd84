/*
 * Progression statuses Start, Complete and Fail, with Undefined as the zero default.
 */
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }
}
