using System;

namespace ActivityLogger
{
    public enum Severity
    {
        Information,
        Error
    }

    public interface ILogger
    {
        void LogMessage(string messageKey, int severity, string symbolValue);
    }

    /// <summary>
    /// Writes one line a message to standard output: severity name, key, symbol value.
    /// </summary>
    public class LctActivityLogger : ILogger
    {
        public void LogMessage(string messageKey, int severity, string symbolValue)
        {
            Console.WriteLine(string.Format("{0}: {1} {2}", (Severity)severity, messageKey, symbolValue).TrimEnd());
        }
    }
}
