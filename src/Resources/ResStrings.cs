namespace AlnoTra.Resources
{
    /// <summary>
    /// Fixed strings of the crash report: file names, log texts, and the keys of the language
    /// strings and the image its dialog shows.
    /// </summary>
    internal static class ResStrings
    {
        internal const string bugsplat_attachment_list = "BugSplatAttachments.txt";
        internal const string Error_Send_Exception = " is missing; crash reports go out without attachments.";
        internal const string log_properties = "CrashReporter.exceptionHandled (";
        internal const string log_stack_trace = ")";
        internal const string message_type_is_unavailable = "CrashReportMessage";
        internal const string activation_failure_please_retry_or_email = "OK";
        internal const string icon = "Cancel";
        internal const string error_image = "ErrorImage";
    }
}
