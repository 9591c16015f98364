/*
 * Receives fixed-size telemetry datagrams over UDP and republishes each one as a telemetry event.
 * Start launches two tasks. Receive binds a UDP socket, copies every full-size datagram into
 * buffer_ under sync_ and signals receiveSignal_. Dispatch waits on that signal, copies buffer_
 * out under the same lock, parses it, tracks gaps in the step counter, optionally smooths three
 * acceleration axes and raises OnTelemetryUpdate. Both loops poll run_ with 500 ms timeouts, which
 * is how Stop ends them, and settings come from the plugin assembly's own configuration file with
 * defaults when a key is missing or unparsable.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SimFeedback.log;
using SimFeedback.telemetry;

using Rbr.Util;

namespace Rbr.Telemetry
{
    public class UdpProvider : AbstractTelemetryProvider
    {
        private Task dispatcher_;
        private Task receiver_;
        /// <summary>
        /// Latest raw datagram, shared by both tasks and touched only inside lock (sync_); each new
        /// datagram overwrites it whether or not Dispatch has read the previous one.
        /// </summary>
        private readonly byte[] buffer_;
        /// <summary>
        /// volatile so each task's loop sees Stop clearing the flag instead of a cached value.
        /// </summary>
        private volatile bool run_;
        /// <summary>
        /// An AutoResetEvent merges several Set calls into one wake-up, so if two datagrams arrive
        /// before Dispatch wakes, only the newer is parsed and the gap shows up in the step
        /// counter.
        /// </summary>
        private AutoResetEvent receiveSignal_ = new AutoResetEvent(false);

        /// <summary>
        /// Byte count of one marshalled TelemetryData; it sizes both copy buffers and is the
        /// minimum accepted datagram length.
        /// </summary>
        private readonly int SIZE = System.Runtime.InteropServices.Marshal.SizeOf(typeof(TelemetryData));
        private readonly object sync_ = new object();

        public UdpProvider()
        {
            Author = "Plugin Author";
            Version = GetType().Assembly.GetName().Version.ToString();
            IconImage = @"img\rbrngp.png";
            BannerImage = @"img\banner_rbrngp.png";
            // Default rate, replaced by Init only when the updateFrequency setting parses as an
            // int.
            TelemetryUpdateFrequency = 142;

            buffer_ = new byte[SIZE];
        }

        public override string Name => "rbrngp";

        public override string[] GetValueList()
        {
            return TelemetryData.GetValueList();
        }

        public override void Stop()
        {
            if (!run_)
            {
                LogError("Stop - already stopped");
                return;
            }
            Log("stopping ...");

            // Clearing the flag is the only shutdown signal; each loop notices it within one 500
            // ms wait.
            run_ = false;

            try
            {
                // WaitAll rethrows a task's unhandled exception as an AggregateException, caught
                // below; the task fields are nulled either way, so a later Start creates fresh
                // tasks.
                Task.WaitAll(dispatcher_, receiver_);
                Log("stopped");
            }
            catch (Exception ex)
            {
                LogError("Stop - exception while waiting for threads to finish", ex);
            }
            finally
            {
                dispatcher_ = null;
                receiver_ = null;
            }
        }

        public override void Start()
        {
            if (run_)
            {
                LogError("Start - already running");
                return;
            }

            Log("starting ...");

            // Set before the tasks start, because both loops exit at once if they see it false.
            run_ = true;
            try
            {
                dispatcher_ = Task.Factory.StartNew(() => Dispatch());
                receiver_ = Task.Factory.StartNew(() => Receive());
                Log("started!");
            }
            catch (Exception ex)
            {
                run_ = false;
                LogError("failed to start threads", ex);
            }
        }

        public override void Init(ILogger logger)
        {
            base.Init(logger);

            var updateFrequency = TelemetryUpdateFrequency;
            // TryGetAppSetting writes default(T) on failure, so the property is assigned only
            // after the success check; a missing key leaves the constructor's value in place.
            var foundValidConfig = TryGetAppSetting<int>(LoadConfiguration(), "updateFrequency",
                out updateFrequency);
            if (!foundValidConfig)
            {
                LogError("no valid updateFrequency found in configuration");
                return;
            }

            TelemetryUpdateFrequency = updateFrequency;
            Log($"using telemetry update frequency {TelemetryUpdateFrequency}");
        }

        private void Receive()
        {
            var timeout = TimeSpan.FromMilliseconds(500);

            // Default port, restored after the lookup because a failed TryGetAppSetting overwrites
            // it with 0.
            ushort udpPort = 6776;
            var foundValidConfig = TryGetAppSetting<ushort>(LoadConfiguration(), "udpPort", out udpPort);
            if (!foundValidConfig)
            {
                LogError("no valid UDP port found in configuration");
                udpPort = 6776;
            }
            Log($"starting to receive using port {udpPort}...");

            var udpClientRestarts = 0;
            // The outer loop rebuilds the UdpClient after any exception, such as a failed Bind,
            // sleeping 500 ms between attempts and numbering each attempt in the log.
            while (run_)
            {
                ++udpClientRestarts;
                try
                {
                    Log("establishing new UDP client/socket");
                    using (var client = new UdpClient())
                    {
                        // Must be set before Bind; the port is then not claimed exclusively by
                        // this socket.
                        client.ExclusiveAddressUse = false;
                        client.Client.Bind(new IPEndPoint(IPAddress.Any, udpPort));

                        // One read is kept outstanding, and the wait below times out every 500 ms
                        // so run_ is rechecked even when no datagrams arrive.
                        var outstandingRead = client.BeginReceive(null, null);

                        Log("entering UDP client/socket receiving loop #" + udpClientRestarts);
                        while (run_)
                        {
                            outstandingRead.AsyncWaitHandle.WaitOne(timeout);

                            if (outstandingRead.IsCompleted)
                            {
                                byte[] received = null;
                                try
                                {
                                    var remote = default(IPEndPoint);
                                    received = client.EndReceive(outstandingRead, ref remote);
                                }
                                catch (Exception ex)
                                {
                                    LogError("exception occurred in EndReceive", ex);
                                }

                                // The next read is posted before the received bytes are handled,
                                // and also after a failed EndReceive, so a datagram arriving
                                // meanwhile still lands in a pending read.
                                outstandingRead = client.BeginReceive(null, null);

                                if (received != null)
                                {
                                    // Only the first SIZE bytes are kept, so longer datagrams are
                                    // truncated and shorter ones are logged and dropped; copying
                                    // under the lock keeps Dispatch from reading a half-written
                                    // buffer.
                                    if (received.Length >= SIZE)
                                    {
                                        lock (sync_)
                                        {
                                            Buffer.BlockCopy(received, 0, buffer_, 0, SIZE);
                                            receiveSignal_.Set();
                                        }
                                    }
                                    else
                                    {
                                        LogError(
                                            $"received invalid byte array of length {received.Length} (should have been {SIZE})");
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogError($"failed to establish UDP client/socket in loop #{udpClientRestarts}", ex);
                    Thread.Sleep(timeout);
                }
            }

            Log("receiver exiting ...");
        }

        private void Dispatch()
        {
            var timeout = TimeSpan.FromMilliseconds(500);

            Log("starting to dispatch events ...");

            var prevTotalSteps = 0U;
            var missingSteps = 0U;

            int surgeFilterWidth;
            int swayFilterWidth;
            int heaveFilterWidth;

            var config = LoadConfiguration();

            // A missing or invalid width comes back as 0, which leaves that axis unfiltered;
            // SmoothingFilter needs at least 3 and rounds even widths up, so a width of 4 smooths
            // over 5 samples.
            TryGetAppSetting<int>(config, "surgeFilterWidth", out surgeFilterWidth);
            TryGetAppSetting<int>(config, "swayFilterWidth", out swayFilterWidth);
            TryGetAppSetting<int>(config, "heaveFilterWidth", out heaveFilterWidth);

            SmoothingFilter surgeFilter = null;
            SmoothingFilter swayFilter = null;
            SmoothingFilter heaveFilter = null;

            if (surgeFilterWidth >= 3)
            {
                surgeFilter = new SmoothingFilter(surgeFilterWidth);
            }
            if (swayFilterWidth >= 3)
            {
                swayFilter = new SmoothingFilter(swayFilterWidth);
            }
            if (heaveFilterWidth >= 3)
            {
                heaveFilter = new SmoothingFilter(heaveFilterWidth);
            }

            Log($"using smoothing filter widths surge={surgeFilterWidth} sway={swayFilterWidth} heave={heaveFilterWidth}"); 

            // Private copy, so parsing runs outside the lock while the receiver may overwrite
            // buffer_.
            var message = new byte[SIZE];
            while (run_)
            {
                var signalled = receiveSignal_.WaitOne(timeout);
                if (signalled)
                {
                    lock (sync_)
                        Buffer.BlockCopy(buffer_, 0, message, 0, SIZE);

                    try
                    {
                        TelemetryData data;
                        var success = TelemetryData.FromBytes(message, out data);
                        if (success)
                        {
                            var skipFrameData = false;

                            var totalSteps = data.totalSteps_;
                            // A prevTotalSteps of 0 marks the first frame after start or after a
                            // timeout, with nothing to compare against. For example, a previous
                            // count of 100 and a current count of 104 give missed = 4, so 3 is
                            // added to missingSteps, while a lower or repeated count skips the
                            // frame instead.
                            if (prevTotalSteps > 0)
                            {
                                var missed = 0U;
                                if (totalSteps < prevTotalSteps) // counter has been reset?
                                {
                                    skipFrameData = true; // skip this frame's data since it's probably all 0
                                }
                                else if (totalSteps == prevTotalSteps) // should not happen
                                {
                                    skipFrameData = true;
                                }
                                else if ((missed = (totalSteps - prevTotalSteps)) > 1 && IsConnected)
                                { // only count as missing if a game is running
                                    missingSteps += missed - 1;
                                }
                            }
                            else
                            {
                                missingSteps = 0U;
                            }
                            prevTotalSteps = totalSteps;

                            // Both flags are set even for skipped frames, so a counter reset still
                            // counts as live data.
                            IsRunning = true;
                            IsConnected = true;

                            if (skipFrameData)
                                continue;

                            // Each filter returns the raw value until it holds Width samples, then
                            // the weighted sum over its window; skipped frames never reach the
                            // filters, so their history stays free of them.
                            if (surgeFilter != null)
                            {
                                data.car_.accelerations_.surge_ = (float)surgeFilter.AppendAndSmooth(data.car_.accelerations_.surge_);
                            }
                            if (swayFilter != null)
                            {
                                data.car_.accelerations_.sway_ = (float)swayFilter.AppendAndSmooth(data.car_.accelerations_.sway_);
                            }
                            if (heaveFilter != null)
                            {
                                data.car_.accelerations_.heave_ = (float)heaveFilter.AppendAndSmooth(data.car_.accelerations_.heave_);
                            }

                            var args = new TelemetryEventArgs(data);
                            RaiseEvent(OnTelemetryUpdate, args);
                        }
                        else
                        {
                            LogError(
                                $"received invalid byte array of length {message.Length} (should have been {SIZE})");
                        }
                    }
                    catch (Exception ex)
                    {
                        LogError("failed to dispatch data", ex);
                    }
                }
                else
                {
                    // A timeout with run_ cleared means Stop was called; otherwise 500 ms without
                    // data marks the simulation as gone.
                    if (!run_)
                        break;

                    if (IsConnected)
                    {
                        Log("timed out while being connected to the simulation");
                        if (missingSteps > 0)
                        {
                            Log($"missed {missingSteps} telemetry packets while processing");
                        }
                        // Resetting here makes the next frame start counting afresh, so the idle
                        // period is not reported as missed packets.
                        prevTotalSteps = 0U;
                        missingSteps = 0U;
                    }

                    IsRunning = false;
                    IsConnected = false;
                }
            }

            // Leaves the provider reported as idle whenever the loop ends.
            IsRunning = false;
            IsConnected = false;

            Log("finished dispatching events, exiting ...");
        }

        private string GetAppSetting(Configuration config, string key)
        {
            // A null config, a missing key and an empty value all yield an empty string, which
            // TryGetAppSetting treats as absent.
            if (config == null) return string.Empty;

            KeyValueConfigurationElement element = config.AppSettings.Settings[key];
            if (element != null)
            {
                string value = element.Value;
                if (!string.IsNullOrEmpty(value))
                    return value;
            }
            return string.Empty;
        }

        private Configuration LoadConfiguration()
        {
            Configuration config = null;
            // Opening by the plugin assembly's own path reads the configuration file that
            // accompanies that assembly, not the host program's.
            var path = GetType().Assembly.Location;
            try
            {
                config = ConfigurationManager.OpenExeConfiguration(path);
            }
            catch (Exception ex)
            {
                // Errors are logged and null is returned, so every caller falls back to its
                // defaults.
                LogError($"failed to load configuration from path '{path}'", ex);
            }
            return config;
        }

        private bool TryGetAppSetting<T>(Configuration config, string key, out T value)
        {
            if (config != null)
            {
                try
                {
                    var str = GetAppSetting(config, key);
                    if (!string.IsNullOrEmpty(str))
                    {
                        // Convert.ChangeType parses the string; text that does not fit T, such as
                        // 70000 for a ushort, throws, and the exception is logged before false is
                        // returned.
                        value = (T)Convert.ChangeType(str, typeof(T));
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    LogError($"failed to get parameter '{key}' from configuration", ex);
                }
            }
            value = default(T);
            return false;
        }
    }
}
