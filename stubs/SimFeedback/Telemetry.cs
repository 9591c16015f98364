// Stand-in for the SimFeedback host's plug-in API: the telemetry values a provider hands to the host.
using System;

namespace SimFeedback.telemetry
{
    public interface TelemetryInfo
    {
        TelemetryValue TelemetryValueByName(string name);
    }

    public class TelemetryValue
    {
        public TelemetryValue(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
    }

    public class TelemetryEventArgs : EventArgs
    {
        public TelemetryEventArgs(TelemetryInfo info)
        {
            TelemetryInfo = info;
        }

        public TelemetryInfo TelemetryInfo { get; }
    }

    public class UnknownTelemetryValueException : Exception
    {
        public UnknownTelemetryValueException(string name) : base($"unknown telemetry value '{name}'")
        {
        }
    }
}
