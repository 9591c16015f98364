// Does the SimFeedback host's part for the rbrngp plug-in: loads UdpProvider and prints each telemetry update.
using Rbr.Telemetry;
using SimFeedback.log;

// Init has to come before Start: the provider logs through the logger Init passes in, and Init
// replaces the default update frequency of 142 when the configuration file sets one.
var provider = new UdpProvider();
provider.Init(new Rbr.Example.ConsoleLogger());
Console.WriteLine($"{provider.Name} {provider.Version}: update frequency {provider.TelemetryUpdateFrequency}, {provider.GetValueList().Length} values");

string[] names = { "TotalSteps", "Car.Speed", "Control.Gear", "Car.Engine.Rpm",
    "Car.Accelerations.Surge", "Car.Accelerations.Sway", "Car.Accelerations.Heave" };
// The handler runs on the provider's dispatch task, not on this thread.
provider.OnTelemetryUpdate += (sender, e) =>
    Console.WriteLine(string.Join(" ", names.Select(name => $"{name}={e.TelemetryInfo.TelemetryValueByName(name).Value}")));

provider.Start();
Console.ReadLine(); // Enter, or the end of standard input
provider.Stop();

namespace Rbr.Example
{
    public class ConsoleLogger : ILogger
    {
        public void Log(string message)
        {
            Console.WriteLine(message);
        }

        public void LogError(string message, Exception ex = null)
        {
            Console.WriteLine(ex == null ? $"ERROR {message}" : $"ERROR {message}: {ex.Message}");
        }
    }
}
