/*
 * Defines the two levels that DebugPrint.OutputDebugString writes into each line by member name.
 * Several members differ only in case, such as ERROR and Error or HIGH and High. Each is a
 * separate value and prints as written. No values are given, so numbering follows declaration
 * order from zero.
 */
namespace Common
{
    /// <summary>
    /// Who a debug message is for.
    /// </summary>
    public enum DebugLevel
    {
        DEVELOPER,
        DL_ERROR,
        Debug,
        DebugImportantDetailed,
        ERROR,
        Error,
        ErrorReport,
        HIGH,
        HReport,
        HYSYSConverter,
        High,
        INFO,
        Info,
        Medium,
        Message,
        NORMAL,
        Normal,
        OutputOriginalInfo,
        P2DebugOnly,
        Serious,
        TEXT,
        USER,
        Warning,
    }

    /// <summary>
    /// How serious a debug message is.
    /// </summary>
    public enum WarningLevel
    {
        Error,
        Exception,
        HIGH,
        High,
        High_3,
        INFORM,
        Important,
        Issue,
        LEVEL_DETAIL,
        L_ERROR,
        Low,
        MEDIUM,
        Medium,
        NORMAL,
        Normal,
        Serious,
        WARNING,
        WARNING_2,
        WARNING_IMPORTANT,
        Warning,
    }
}
