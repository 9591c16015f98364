// Stand-in for the SimFeedback host's plug-in API: the log sink the host hands to a provider's Init.
using System;

namespace SimFeedback.log
{
    public interface ILogger
    {
        void Log(string message);

        void LogError(string message, Exception ex = null);
    }
}
