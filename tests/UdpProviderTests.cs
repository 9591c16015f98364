/*
 * Drives a live UdpProvider over loopback UDP, sending 664-byte datagrams from
 * TelemetryDataTests.Record and reading the updates it raises. The constructor starts the provider
 * before each test and Dispose stops it, so every test gets a fresh provider and socket. The
 * handler pushes each update into a blocking queue, and tests take from it with a ten-second
 * timeout. Logged lines and errors are queued so tests can check messages. The tests cover
 * step-counter filtering, acceleration smoothing, loss of connection after silence, and refused
 * repeat Start or Stop calls.
 */
using System.Collections.Concurrent;
using System.Configuration;
using System.Net.Sockets;
using SimFeedback.log;
using SimFeedback.telemetry;
using Xunit;

namespace Rbr.Telemetry.Tests
{
    // Joins UdpProvider as the host does: Init, subscribe, Start, Stop. One class, so the tests share the port in turn.
    public class UdpProviderTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        /// <summary>
        /// The port comes from the udpPort app setting in the configuration file of the assembly
        /// that holds UdpProvider, so the tests send to the same port the provider reads.
        /// </summary>
        private static readonly int Port = int.Parse(ConfigurationManager.OpenExeConfiguration(
            typeof(UdpProvider).Assembly.Location).AppSettings.Settings["udpPort"].Value);
        private readonly UdpProvider provider_ = new UdpProvider();
        private readonly UdpClient sender_ = new UdpClient();
        /// <summary>
        /// The handler runs on the provider's receiving side, so this thread-safe queue hands each
        /// update to the test thread.
        /// </summary>
        private readonly BlockingCollection<TelemetryInfo> updates_ = new BlockingCollection<TelemetryInfo>();
        private readonly Logger logger_ = new Logger();

        private class Logger : ILogger
        {
            public readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();
            public readonly ConcurrentQueue<string> Errors = new ConcurrentQueue<string>();

            public void Log(string message) => Lines.Enqueue(message);

            /// <summary>
            /// Only the message is kept and any exception is dropped, so tests match error text
            /// alone.
            /// </summary>
            public void LogError(string message, Exception ex = null) => Errors.Enqueue(message);
        }

        public UdpProviderTests()
        {
            provider_.Init(logger_);
            provider_.OnTelemetryUpdate += (sender, e) => updates_.Add(e.TelemetryInfo);
            provider_.Start();
            // Datagrams sent before the receiving loop is entered could be lost, so each test
            // waits for this log line; SpinUntil returns false if ten seconds pass first.
            Assert.True(SpinWait.SpinUntil(() => logger_.Lines.Any(l => l.StartsWith("entering UDP client/socket receiving loop")), Wait));
        }

        public void Dispose()
        {
            // In the last test the provider is already stopped, so this call only logs another
            // refusal.
            provider_.Stop();
            sender_.Dispose();
        }

        private void Send(byte[] datagram)
        {
            sender_.Send(datagram, datagram.Length, "127.0.0.1", Port);
        }

        private TelemetryInfo Next()
        {
            // Fails the test with this message if no update arrives within ten seconds.
            Assert.True(updates_.TryTake(out var info, Wait), "no telemetry update");
            return info;
        }

        private object Value(TelemetryInfo info, string name) => info.TelemetryValueByName(name).Value;

        [Fact]
        public void ADatagramRaisesOneUpdateWithItsValues()
        {
            Send(TelemetryDataTests.Record(7, surge: 1.5f));
            var info = Next();
            Assert.Equal(7U, Value(info, "TotalSteps"));
            Assert.Equal(3, Value(info, "Control.Gear"));
            Assert.Equal(1.5f, Value(info, "Car.Accelerations.Surge"));
            Assert.Equal(0.25f, Value(info, "Car.SuspensionRB.Wheel.Tire.Segment8.Wear"));
            Assert.True(provider_.IsConnected && provider_.IsRunning);
            // After one update has been taken the queue must be empty, so one datagram raises
            // exactly one update.
            Assert.Empty(updates_);
            Assert.Empty(logger_.Errors); // Init found the shipped settings
        }

        [Fact]
        public void AShortDatagramIsLoggedAndDropped()
        {
            Send(new byte[TelemetryDataTests.Size - 1]);
            // 663 is Size - 1; the error arrives asynchronously, hence the wait.
            Assert.True(SpinWait.SpinUntil(() => logger_.Errors.Any(e => e.StartsWith("received invalid byte array of length 663")), Wait));
            Assert.Empty(updates_);
        }

        [Fact]
        public void RepeatedOrResetStepCountersAreSkipped()
        {
            Send(TelemetryDataTests.Record(5));
            // Step 5 becomes the last accepted counter.
            Assert.Equal(5U, Value(Next(), "TotalSteps"));
            var skipWait = TimeSpan.FromMilliseconds(200); // well inside the 500 ms that marks a silence
            // A repeated step raises no update within 200 ms.
            Send(TelemetryDataTests.Record(5));
            Assert.False(updates_.TryTake(out _, skipWait));
            // A lower step is also skipped while the connection lasts.
            Send(TelemetryDataTests.Record(4));
            Assert.False(updates_.TryTake(out _, skipWait));
            // Only a counter above the last accepted one passes.
            Send(TelemetryDataTests.Record(6));
            Assert.Equal(6U, Value(Next(), "TotalSteps"));
        }

        [Fact]
        public void AccelerationsAreSmoothedAtTheShippedWidths()
        {
            float[] sent = { 1f, 2f, 4f, 8f, 16f };
            // These match the filter test: the first four samples on each axis pass unchanged, so
            // the shipped widths fill after four samples.
            for (var i = 0; i < 4; ++i)
            {
                Send(TelemetryDataTests.Record((uint)i + 1, sent[i], -sent[i], 2 * sent[i]));
                var info = Next();
                Assert.Equal(sent[i], Value(info, "Car.Accelerations.Surge"));
                Assert.Equal(-sent[i], Value(info, "Car.Accelerations.Sway"));
                Assert.Equal(2 * sent[i], Value(info, "Car.Accelerations.Heave"));
            }
            Send(TelemetryDataTests.Record(5, sent[4], -sent[4], 2 * sent[4]));
            var smoothed = Next();
            // Evaluates to 137/35 ≈ 3.914 for surge. The filter is linear, so sway, sent negated,
            // gives -3.914 and heave, sent doubled, gives 7.829.
            var expected = (-3 * 1 + 12 * 2 + 17 * 4 + 12 * 8 - 3 * 16) / 35f;
            // Only four decimals are compared because the values travel as float.
            Assert.Equal(expected, (float)Value(smoothed, "Car.Accelerations.Surge"), 4);
            Assert.Equal(-expected, (float)Value(smoothed, "Car.Accelerations.Sway"), 4);
            Assert.Equal(2 * expected, (float)Value(smoothed, "Car.Accelerations.Heave"), 4);
        }

        [Fact]
        public void SilenceAndStopDisconnectAndRepeatedStartOrStopAreRefused()
        {
            // The constructor already started the provider, so this second Start is refused and
            // logged as an error.
            provider_.Start();
            Assert.Contains("Start - already running", logger_.Errors);

            Send(TelemetryDataTests.Record(1));
            Next();
            // The gap from step 1 to step 3 leads to the logged count of one missed packet, which
            // is checked below in Lines, not Errors.
            Send(TelemetryDataTests.Record(3)); // step 2 is missed
            Next();
            Assert.True(provider_.IsConnected);
            // No more datagrams are sent, so the silence clears IsConnected within the ten-second
            // wait.
            Assert.True(SpinWait.SpinUntil(() => !provider_.IsConnected, Wait));
            Assert.Contains("missed 1 telemetry packets while processing", logger_.Lines);

            // Step 2 is below the last accepted step 3, which is skipped while connected, yet here
            // it raises an update, so the disconnect after silence lets a lower counter through.
            Send(TelemetryDataTests.Record(2));
            Next();
            Assert.True(provider_.IsConnected);
            provider_.Stop();
            // Stop alone clears IsConnected without waiting for silence.
            Assert.False(provider_.IsConnected);
            provider_.Stop();
            Assert.Contains("Stop - already stopped", logger_.Errors);
        }
    }
}
