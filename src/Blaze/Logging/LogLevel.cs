namespace Blaze.Logging
{
    /// <summary>
    /// There may be optimized when output variables to the logger
    /// </summary>
    public enum LogLevel
    {
        All = 0,

        //producing more detailed system information than Debug.
        Verbose = 1,

        //producing debug information.
        Debug = 2,

        //producing Informational messages.
        Info = 3,

        Warn = 4,

        Error = 5,

        /// <summary>
        /// Trace (6) is numbered above Error (5), and Off at 100 is above all the others.
        /// </summary>
        Trace = 6,

        //disables the logger.
        Off = 100
    }
}
