// Stand-in for the maker's logging library caltevia.Common.Core.Logging, which no registry serves:
// only the member this library calls, writing to standard error.
using System;

namespace caltevia.Common.Core.Logging
{
    public interface ILogWrapper
    {
        void Error(Exception exception, string message);
    }

    public class LogWrapper : ILogWrapper
    {
        public void Error(Exception exception, string message)
        {
            Console.Error.WriteLine($"ERROR {message}{Environment.NewLine}{exception}");
        }
    }
}
