/*
 * Declares the fixed binary layout of one telemetry record's nested parts: stage progress, control
 * inputs, and a car. The car holds motion, engine and four suspension corners, and each corner
 * reaches down through damper, wheel, brake disk and tire to eight tire segments. Every struct is
 * sequential with Pack = 1, so field order alone fixes each byte offset, with no padding. The
 * total size is the byte count the UDP provider expects, so reordering, inserting or retyping any
 * field shifts every later offset in the record.
 */
using System.Runtime.InteropServices;

namespace Rbr.Telemetry
{
    /// <summary>
    /// Stage, like every struct here, holds only 4-byte ints and floats, so each field takes one
    /// 4-byte slot in declaration order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Stage
    {
        public int index_;
        public float progress_;
        public float raceTime_;
        public float driveLineLocation_;
        public float distanceToEnd_;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Control
    {
        public float steering_;
        public float throttle_;
        public float brake_;
        public float handbrake_;
        public float clutch_;
        /// <summary>
        /// gear_ is an int among floats but has the same 4-byte width; a narrower type here would
        /// shift every later field of Control.
        /// </summary>
        public int gear_;
        public float footbrakePressure_;
        public float handbrakePressure_;
    }

    /// <summary>
    /// Car embeds Motion twice, one Engine and four Suspensions inline rather than by reference, so
    /// its size is the sum of all of them and the corner order fixes where each corner's bytes lie.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Car
    {
        public int index_;
        public float speed_;
        public float positionX_;
        public float positionY_;
        public float positionZ_;
        public float roll_;
        public float pitch_;
        public float yaw_;
        public Motion velocities_;
        public Motion accelerations_;
        public Engine engine_;
        public Suspension suspensionLF_;
        public Suspension suspensionRF_;
        public Suspension suspensionLB_;
        public Suspension suspensionRB_;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Motion
    {
        public float surge_;
        public float sway_;
        public float heave_;
        public float roll_;
        public float pitch_;
        public float yaw_;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Engine
    {
        public float rpm_;
        public float radiatorCoolantTemperature_;
        public float engineCoolantTemperature_;
        public float engineTemperature_;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Suspension
    {
        public float springDeflection_;
        public float rollbarForce_;
        public float springForce_;
        public float damperForce_;
        public float strutForce_;
        public int helperSpringIsActive_;
        public Damper damper_;
        public Wheel wheel_;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Wheel
    {
        public BrakeDisk brakeDisk_;
        public Tire tire_;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BrakeDisk
    {
        public float layerTemperature_;
        public float temperature_;
        public float wear_;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Damper
    {
        public float damage_;
        public float pistonVelocity_;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Tire
    {
        public float pressure_;
        public float temperature_;
        public float carcassTemperature_;
        public float treadTemperature_;
        /// <summary>
        /// A uint rather than a float; the eight segments that follow are separate inline fields,
        /// not an array, so the segment count is fixed by this declaration.
        /// </summary>
        public uint currentSegment_;
        public TireSegment segment1_;
        public TireSegment segment2_;
        public TireSegment segment3_;
        public TireSegment segment4_;
        public TireSegment segment5_;
        public TireSegment segment6_;
        public TireSegment segment7_;
        public TireSegment segment8_;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TireSegment
    {
        public float temperature_;
        public float wear_;
    }
}
