/*
 * Message texts for exceptions and console output; the trace one is a format string taking the
 * listener's type name, then the exception.
 */
namespace RalreTia.Services
{
    internal static class ErrorConstants
    {
        #region Diagnostics
            public static readonly string ErrorLog4NetRepoNoReference       = "Unable to obtain reference to log4net repository";
            public static readonly string ErrorLog4NetTraceInitialisation   = "Failed to initialise log4net trace listener ({0}) : {1}";
        #endregion
        public static readonly string ErrorProvidedConfigIncorrectlyFormatted = "The provided config was not correctly formatted";
    }
}
