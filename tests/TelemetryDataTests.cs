/*
 * Builds packed 664-byte records with a few fields set, then checks that TelemetryData.FromBytes
 * maps them to named values and rejects a short buffer. Also checks that every name UdpProvider
 * lists resolves on a default TelemetryData. UdpProviderTests reuses Record to build its
 * datagrams.
 */
using SimFeedback.telemetry;
using Xunit;

namespace Rbr.Telemetry.Tests
{
    public class TelemetryDataTests
    {
        public const int Size = 664;

        // A wire record as RBR's NGP plugin sends it: packed, little-endian.
        public static byte[] Record(uint totalSteps, float surge = 0f, float sway = 0f, float heave = 0f)
        {
            var bytes = new byte[Size];
            BitConverter.GetBytes(totalSteps).CopyTo(bytes, 0);
            // BitConverter.GetBytes(3) writes a 4-byte int, so the test expects an int gear, not a
            // float.
            BitConverter.GetBytes(3).CopyTo(bytes, 44);         // Control.Gear
            BitConverter.GetBytes(6500f).CopyTo(bytes, 136);    // Car.Engine.Rpm
            BitConverter.GetBytes(surge).CopyTo(bytes, 112);    // Car.Accelerations.Surge
            BitConverter.GetBytes(sway).CopyTo(bytes, 116);
            BitConverter.GetBytes(heave).CopyTo(bytes, 120);
            // Bytes 660 to 663 are the last four of Size, so this field ends the record exactly.
            BitConverter.GetBytes(0.25f).CopyTo(bytes, 660);    // Car.SuspensionRB.Wheel.Tire.Segment8.Wear
            return bytes;
        }

        [Fact]
        public void FromBytesMapsTheWireRecordAndRefusesAShortOne()
        {
            Assert.True(TelemetryData.FromBytes(Record(42, surge: 1.5f), out var data));
            // The expected value needs the U suffix because a boxed int 42 would not equal the
            // boxed uint the code returns.
            Assert.Equal(42U, data.TelemetryValueByName("TotalSteps").Value);
            Assert.Equal(3, data.TelemetryValueByName("Control.Gear").Value);
            Assert.Equal(6500f, data.TelemetryValueByName("Car.Engine.Rpm").Value);
            Assert.Equal(1.5f, data.TelemetryValueByName("Car.Accelerations.Surge").Value);
            Assert.Equal(0.25f, data.TelemetryValueByName("Car.SuspensionRB.Wheel.Tire.Segment8.Wear").Value);

            // A buffer just one byte short of Size is already refused.
            Assert.False(TelemetryData.FromBytes(new byte[Size - 1], out _));
        }

        [Fact]
        public void EveryListedNameResolvesAndAnUnknownOneThrows()
        {
            var data = new TelemetryData();
            var names = new UdpProvider().GetValueList();
            // Checks the listed count as well as the names, so a name added or dropped fails here
            // even if every remaining name still resolves.
            Assert.Equal(166, names.Length);
            foreach (var name in names)
                Assert.Equal(name, data.TelemetryValueByName(name).Name);

            Assert.Throws<UnknownTelemetryValueException>(() => data.TelemetryValueByName("Car.Turbo"));
        }
    }
}
