using System.Runtime.InteropServices;

namespace Rbr.Telemetry
{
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
    public struct TireSegment
    {
        public float temperature_;
        public float wear_;
    }
}
