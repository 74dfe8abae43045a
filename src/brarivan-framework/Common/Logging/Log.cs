using System;
using System.Diagnostics;

namespace BrariVan.Utility.Common.Logging
{
    /// <summary>
    /// Writes the framework's trace and error entries to System.Diagnostics.Trace.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Traces the start of a transaction and returns its timer.
        /// </summary>
        public static Stopwatch TraceIn(LoggingCategory category)
        {
            Trace.WriteLine("Enter", category.Name);
            Stopwatch transactionId = new Stopwatch();
            transactionId.Start();
            return transactionId;
        }

        /// <summary>
        /// Traces the end of a transaction with its elapsed time.
        /// </summary>
        public static void TraceOut(LoggingCategory category, Stopwatch transactionId)
        {
            Trace.WriteLine("Exit after " + transactionId.ElapsedMilliseconds + " ms", category.Name);
        }

        /// <summary>
        /// Logs an exception in a category.
        /// </summary>
        public static void Error(LoggingCategory category, Exception ex)
        {
            Trace.TraceError(category.Name + ": " + ex);
        }

        /// <summary>
        /// Logs an exception with a message.
        /// </summary>
        public static void Error(Exception ex, string message)
        {
            Trace.TraceError(message + " " + ex);
        }
    }

    /// <summary>
    /// A named category of log entries.
    /// </summary>
    public class LoggingCategory
    {
        /// <summary>
        /// Creates the category.
        /// </summary>
        public LoggingCategory(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The category name.
        /// </summary>
        public string Name { get; }
    }
}
