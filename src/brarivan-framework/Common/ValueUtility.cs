namespace BrariVan.Utility.Common
{
    /// <summary>
    /// Checks on values.
    /// </summary>
    public static class ValueUtility
    {
        /// <summary>
        /// True when the value is null or empty.
        /// </summary>
        public static bool IsEmptyOrNullString(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// True when the value holds at least one character.
        /// </summary>
        public static bool IsNotEmptyOrNullString(string value)
        {
            return !string.IsNullOrEmpty(value);
        }
    }

    /// <summary>
    /// Times a traced transaction.
    /// </summary>
    public class Stopwatch : System.Diagnostics.Stopwatch
    {
    }
}
