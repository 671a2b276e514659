using System;

namespace Utils
{
    /// <summary>
    /// The current time in milliseconds
    /// </summary>
    public static class Milliseconds
    {
        /// <summary>
        /// This DateTime has unspecified kind; subtracting it from UtcNow gives milliseconds since
        /// the Unix epoch.
        /// </summary>
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

        public static double Current
        {
            get { return (DateTime.UtcNow - Epoch).TotalMilliseconds; }
        }
    }
}
