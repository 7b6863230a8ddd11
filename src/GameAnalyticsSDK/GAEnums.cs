/*
 * Analytics enumerations. In each one, Undefined is value zero, so a default-initialized field
 * reads as Undefined.
 */
namespace GameAnalyticsSDK
{
    public enum GAGender
    {
        Undefined,
        male,
        female
    }

    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    }

    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }

    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }
}
