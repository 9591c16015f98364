// Stand-in for the SimFeedback host's plug-in API: the base class of every telemetry provider.
using System;
using SimFeedback.log;

namespace SimFeedback.telemetry
{
    public abstract class AbstractTelemetryProvider
    {
        private ILogger logger_;

        // a field, not an event: providers pass it as a value to RaiseEvent
        public EventHandler<TelemetryEventArgs> OnTelemetryUpdate;

        public string Author { get; protected set; }
        public string Version { get; protected set; }
        public string IconImage { get; protected set; }
        public string BannerImage { get; protected set; }
        public int TelemetryUpdateFrequency { get; protected set; }
        public bool IsRunning { get; protected set; }
        public bool IsConnected { get; protected set; }

        public abstract string Name { get; }

        public abstract string[] GetValueList();

        public abstract void Start();

        public abstract void Stop();

        public virtual void Init(ILogger logger)
        {
            logger_ = logger;
        }

        protected void Log(string message)
        {
            logger_?.Log(message);
        }

        protected void LogError(string message)
        {
            logger_?.LogError(message);
        }

        protected void LogError(string message, Exception ex)
        {
            logger_?.LogError(message, ex);
        }

        protected void RaiseEvent(EventHandler<TelemetryEventArgs> handler, TelemetryEventArgs args)
        {
            handler?.Invoke(this, args);
        }
    }
}
