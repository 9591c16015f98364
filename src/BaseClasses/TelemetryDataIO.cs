/*
 * Maps a fixed-layout binary telemetry record onto a struct and lets callers read its fields by
 * dotted string names. FromBytes copies raw bytes into a TelemetryData after checking that the
 * buffer holds a whole record. Callers then read single values through TelemetryValueByName, or
 * list every accepted name with GetValueList. Both name-based members share one static table of
 * accessor delegates, built once for the type, which reaches through the nested stage, control and
 * car fields. The expected order is: obtain the bytes, call FromBytes, check its bool result, then
 * query values on the struct it returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.InteropServices;
using SimFeedback.telemetry;

namespace Rbr.Telemetry
{

    /// <summary>
    /// Sequential layout with Pack = 1 places the fields back to back in declaration order with no
    /// padding, so each field has a fixed byte offset in the incoming buffer. totalSteps_ takes the
    /// first 4 bytes, stage_ starts at byte 4, control_ follows the whole of stage_, and car_ comes
    /// last. Reordering, adding or resizing any field shifts every later offset. It also changes
    /// Marshal.SizeOf, which FromBytes uses as its minimum buffer length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct TelemetryData : TelemetryInfo
	{
		// Module: FHeader
		public uint totalSteps_;  // Use TotalSteps instead

		// Module: FStage
        public Stage stage_;

		// Module: FControl
        public Control control_;

		// Module: FCar
        public Car car_;

        #region accessors

        /// <summary>
        /// Maps each public dotted name to a delegate that reads one leaf field from a
        /// TelemetryData passed by value and returns it boxed as object, so callers need not know
        /// the nested layout. The table is static, so it is built once for the type and shared by
        /// every instance. Keys use the default string comparer, so lookups are exact and
        /// case-sensitive. The four corners LF, RF, LB and RB expose the same set of paths. A
        /// duplicate key here makes Add throw while the type initializes, which leaves the whole
        /// struct unusable, so every new name must be unique.
        /// </summary>
        private static IDictionary<string, Func<TelemetryData, object>> accessors_ = new Dictionary<string, Func<TelemetryData, object>>()
        {
            { "TotalSteps" , (x) => x.totalSteps_ },
            { "Stage.Index" , (x) => x.stage_.index_ },
            { "Stage.Progress" , (x) => x.stage_.progress_ },
            { "Stage.RaceTime" , (x) => x.stage_.raceTime_ },
            { "Stage.DriveLineLocation" , (x) => x.stage_.driveLineLocation_ },
            { "Stage.DistanceToEnd" , (x) => x.stage_.distanceToEnd_ },
            { "Control.Steering" , (x) => x.control_.steering_ },
            { "Control.Throttle" , (x) => x.control_.throttle_ },
            { "Control.Brake" , (x) => x.control_.brake_ },
            { "Control.Handbrake" , (x) => x.control_.handbrake_ },
            { "Control.Clutch" , (x) => x.control_.clutch_ },
            { "Control.Gear" , (x) => x.control_.gear_ },
            { "Control.FootbrakePressure" , (x) => x.control_.footbrakePressure_ },
            { "Control.HandbrakePressure" , (x) => x.control_.handbrakePressure_ },
            { "Car.Index" , (x) => x.car_.index_ },
            { "Car.Speed" , (x) => x.car_.speed_ },
            { "Car.PositionX" , (x) => x.car_.positionX_ },
            { "Car.PositionY" , (x) => x.car_.positionY_ },
            { "Car.PositionZ" , (x) => x.car_.positionZ_ },
            { "Car.Roll" , (x) => x.car_.roll_ },
            { "Car.Pitch" , (x) => x.car_.pitch_ },
            { "Car.Yaw" , (x) => x.car_.yaw_ },
            { "Car.Velocities.Surge" , (x) => x.car_.velocities_.surge_ },
            { "Car.Velocities.Sway" , (x) => x.car_.velocities_.sway_ },
            { "Car.Velocities.Heave" , (x) => x.car_.velocities_.heave_ },
            { "Car.Velocities.Roll" , (x) => x.car_.velocities_.roll_ },
            { "Car.Velocities.Pitch" , (x) => x.car_.velocities_.pitch_ },
            { "Car.Velocities.Yaw" , (x) => x.car_.velocities_.yaw_ },
            { "Car.Accelerations.Surge" , (x) => x.car_.accelerations_.surge_ },
            { "Car.Accelerations.Sway" , (x) => x.car_.accelerations_.sway_ },
            { "Car.Accelerations.Heave" , (x) => x.car_.accelerations_.heave_ },
            { "Car.Accelerations.Roll" , (x) => x.car_.accelerations_.roll_ },
            { "Car.Accelerations.Pitch" , (x) => x.car_.accelerations_.pitch_ },
            { "Car.Accelerations.Yaw" , (x) => x.car_.accelerations_.yaw_ },
            { "Car.Engine.Rpm" , (x) => x.car_.engine_.rpm_ },
            { "Car.Engine.RadiatorCoolantTemperature" , (x) => x.car_.engine_.radiatorCoolantTemperature_ },
            { "Car.Engine.EngineCoolantTemperature" , (x) => x.car_.engine_.engineCoolantTemperature_ },
            { "Car.Engine.EngineTemperature" , (x) => x.car_.engine_.engineTemperature_ },
            { "Car.SuspensionLF.SpringDeflection" , (x) => x.car_.suspensionLF_.springDeflection_ },
            { "Car.SuspensionLF.RollbarForce" , (x) => x.car_.suspensionLF_.rollbarForce_ },
            { "Car.SuspensionLF.SpringForce" , (x) => x.car_.suspensionLF_.springForce_ },
            { "Car.SuspensionLF.DamperForce" , (x) => x.car_.suspensionLF_.damperForce_ },
            { "Car.SuspensionLF.StrutForce" , (x) => x.car_.suspensionLF_.strutForce_ },
            { "Car.SuspensionLF.HelperSpringIsActive" , (x) => x.car_.suspensionLF_.helperSpringIsActive_ },
            { "Car.SuspensionLF.Damper.Damage" , (x) => x.car_.suspensionLF_.damper_.damage_ },
            { "Car.SuspensionLF.Damper.PistonVelocity" , (x) => x.car_.suspensionLF_.damper_.pistonVelocity_ },
            { "Car.SuspensionLF.Wheel.BrakeDisk.LayerTemperature" , (x) => x.car_.suspensionLF_.wheel_.brakeDisk_.layerTemperature_ },
            { "Car.SuspensionLF.Wheel.BrakeDisk.Temperature" , (x) => x.car_.suspensionLF_.wheel_.brakeDisk_.temperature_ },
            { "Car.SuspensionLF.Wheel.BrakeDisk.Wear" , (x) => x.car_.suspensionLF_.wheel_.brakeDisk_.wear_ },
            { "Car.SuspensionLF.Wheel.Tire.Pressure" , (x) => x.car_.suspensionLF_.wheel_.tire_.pressure_ },
            { "Car.SuspensionLF.Wheel.Tire.Temperature" , (x) => x.car_.suspensionLF_.wheel_.tire_.temperature_ },
            { "Car.SuspensionLF.Wheel.Tire.CarcassTemperature" , (x) => x.car_.suspensionLF_.wheel_.tire_.carcassTemperature_ },
            { "Car.SuspensionLF.Wheel.Tire.TreadTemperature" , (x) => x.car_.suspensionLF_.wheel_.tire_.treadTemperature_ },
            { "Car.SuspensionLF.Wheel.Tire.CurrentSegment" , (x) => x.car_.suspensionLF_.wheel_.tire_.currentSegment_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment1.Temperature" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment1_.temperature_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment1.Wear" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment1_.wear_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment2.Temperature" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment2_.temperature_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment2.Wear" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment2_.wear_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment3.Temperature" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment3_.temperature_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment3.Wear" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment3_.wear_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment4.Temperature" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment4_.temperature_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment4.Wear" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment4_.wear_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment5.Temperature" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment5_.temperature_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment5.Wear" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment5_.wear_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment6.Temperature" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment6_.temperature_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment6.Wear" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment6_.wear_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment7.Temperature" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment7_.temperature_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment7.Wear" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment7_.wear_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment8.Temperature" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment8_.temperature_ },
            { "Car.SuspensionLF.Wheel.Tire.Segment8.Wear" , (x) => x.car_.suspensionLF_.wheel_.tire_.segment8_.wear_ },
            { "Car.SuspensionRF.SpringDeflection" , (x) => x.car_.suspensionRF_.springDeflection_ },
            { "Car.SuspensionRF.RollbarForce" , (x) => x.car_.suspensionRF_.rollbarForce_ },
            { "Car.SuspensionRF.SpringForce" , (x) => x.car_.suspensionRF_.springForce_ },
            { "Car.SuspensionRF.DamperForce" , (x) => x.car_.suspensionRF_.damperForce_ },
            { "Car.SuspensionRF.StrutForce" , (x) => x.car_.suspensionRF_.strutForce_ },
            { "Car.SuspensionRF.HelperSpringIsActive" , (x) => x.car_.suspensionRF_.helperSpringIsActive_ },
            { "Car.SuspensionRF.Damper.Damage" , (x) => x.car_.suspensionRF_.damper_.damage_ },
            { "Car.SuspensionRF.Damper.PistonVelocity" , (x) => x.car_.suspensionRF_.damper_.pistonVelocity_ },
            { "Car.SuspensionRF.Wheel.BrakeDisk.LayerTemperature" , (x) => x.car_.suspensionRF_.wheel_.brakeDisk_.layerTemperature_ },
            { "Car.SuspensionRF.Wheel.BrakeDisk.Temperature" , (x) => x.car_.suspensionRF_.wheel_.brakeDisk_.temperature_ },
            { "Car.SuspensionRF.Wheel.BrakeDisk.Wear" , (x) => x.car_.suspensionRF_.wheel_.brakeDisk_.wear_ },
            { "Car.SuspensionRF.Wheel.Tire.Pressure" , (x) => x.car_.suspensionRF_.wheel_.tire_.pressure_ },
            { "Car.SuspensionRF.Wheel.Tire.Temperature" , (x) => x.car_.suspensionRF_.wheel_.tire_.temperature_ },
            { "Car.SuspensionRF.Wheel.Tire.CarcassTemperature" , (x) => x.car_.suspensionRF_.wheel_.tire_.carcassTemperature_ },
            { "Car.SuspensionRF.Wheel.Tire.TreadTemperature" , (x) => x.car_.suspensionRF_.wheel_.tire_.treadTemperature_ },
            { "Car.SuspensionRF.Wheel.Tire.CurrentSegment" , (x) => x.car_.suspensionRF_.wheel_.tire_.currentSegment_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment1.Temperature" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment1_.temperature_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment1.Wear" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment1_.wear_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment2.Temperature" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment2_.temperature_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment2.Wear" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment2_.wear_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment3.Temperature" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment3_.temperature_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment3.Wear" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment3_.wear_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment4.Temperature" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment4_.temperature_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment4.Wear" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment4_.wear_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment5.Temperature" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment5_.temperature_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment5.Wear" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment5_.wear_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment6.Temperature" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment6_.temperature_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment6.Wear" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment6_.wear_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment7.Temperature" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment7_.temperature_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment7.Wear" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment7_.wear_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment8.Temperature" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment8_.temperature_ },
            { "Car.SuspensionRF.Wheel.Tire.Segment8.Wear" , (x) => x.car_.suspensionRF_.wheel_.tire_.segment8_.wear_ },
            { "Car.SuspensionLB.SpringDeflection" , (x) => x.car_.suspensionLB_.springDeflection_ },
            { "Car.SuspensionLB.RollbarForce" , (x) => x.car_.suspensionLB_.rollbarForce_ },
            { "Car.SuspensionLB.SpringForce" , (x) => x.car_.suspensionLB_.springForce_ },
            { "Car.SuspensionLB.DamperForce" , (x) => x.car_.suspensionLB_.damperForce_ },
            { "Car.SuspensionLB.StrutForce" , (x) => x.car_.suspensionLB_.strutForce_ },
            { "Car.SuspensionLB.HelperSpringIsActive" , (x) => x.car_.suspensionLB_.helperSpringIsActive_ },
            { "Car.SuspensionLB.Damper.Damage" , (x) => x.car_.suspensionLB_.damper_.damage_ },
            { "Car.SuspensionLB.Damper.PistonVelocity" , (x) => x.car_.suspensionLB_.damper_.pistonVelocity_ },
            { "Car.SuspensionLB.Wheel.BrakeDisk.LayerTemperature" , (x) => x.car_.suspensionLB_.wheel_.brakeDisk_.layerTemperature_ },
            { "Car.SuspensionLB.Wheel.BrakeDisk.Temperature" , (x) => x.car_.suspensionLB_.wheel_.brakeDisk_.temperature_ },
            { "Car.SuspensionLB.Wheel.BrakeDisk.Wear" , (x) => x.car_.suspensionLB_.wheel_.brakeDisk_.wear_ },
            { "Car.SuspensionLB.Wheel.Tire.Pressure" , (x) => x.car_.suspensionLB_.wheel_.tire_.pressure_ },
            { "Car.SuspensionLB.Wheel.Tire.Temperature" , (x) => x.car_.suspensionLB_.wheel_.tire_.temperature_ },
            { "Car.SuspensionLB.Wheel.Tire.CarcassTemperature" , (x) => x.car_.suspensionLB_.wheel_.tire_.carcassTemperature_ },
            { "Car.SuspensionLB.Wheel.Tire.TreadTemperature" , (x) => x.car_.suspensionLB_.wheel_.tire_.treadTemperature_ },
            { "Car.SuspensionLB.Wheel.Tire.CurrentSegment" , (x) => x.car_.suspensionLB_.wheel_.tire_.currentSegment_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment1.Temperature" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment1_.temperature_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment1.Wear" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment1_.wear_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment2.Temperature" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment2_.temperature_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment2.Wear" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment2_.wear_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment3.Temperature" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment3_.temperature_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment3.Wear" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment3_.wear_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment4.Temperature" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment4_.temperature_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment4.Wear" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment4_.wear_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment5.Temperature" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment5_.temperature_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment5.Wear" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment5_.wear_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment6.Temperature" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment6_.temperature_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment6.Wear" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment6_.wear_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment7.Temperature" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment7_.temperature_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment7.Wear" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment7_.wear_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment8.Temperature" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment8_.temperature_ },
            { "Car.SuspensionLB.Wheel.Tire.Segment8.Wear" , (x) => x.car_.suspensionLB_.wheel_.tire_.segment8_.wear_ },
            { "Car.SuspensionRB.SpringDeflection" , (x) => x.car_.suspensionRB_.springDeflection_ },
            { "Car.SuspensionRB.RollbarForce" , (x) => x.car_.suspensionRB_.rollbarForce_ },
            { "Car.SuspensionRB.SpringForce" , (x) => x.car_.suspensionRB_.springForce_ },
            { "Car.SuspensionRB.DamperForce" , (x) => x.car_.suspensionRB_.damperForce_ },
            { "Car.SuspensionRB.StrutForce" , (x) => x.car_.suspensionRB_.strutForce_ },
            { "Car.SuspensionRB.HelperSpringIsActive" , (x) => x.car_.suspensionRB_.helperSpringIsActive_ },
            { "Car.SuspensionRB.Damper.Damage" , (x) => x.car_.suspensionRB_.damper_.damage_ },
            { "Car.SuspensionRB.Damper.PistonVelocity" , (x) => x.car_.suspensionRB_.damper_.pistonVelocity_ },
            { "Car.SuspensionRB.Wheel.BrakeDisk.LayerTemperature" , (x) => x.car_.suspensionRB_.wheel_.brakeDisk_.layerTemperature_ },
            { "Car.SuspensionRB.Wheel.BrakeDisk.Temperature" , (x) => x.car_.suspensionRB_.wheel_.brakeDisk_.temperature_ },
            { "Car.SuspensionRB.Wheel.BrakeDisk.Wear" , (x) => x.car_.suspensionRB_.wheel_.brakeDisk_.wear_ },
            { "Car.SuspensionRB.Wheel.Tire.Pressure" , (x) => x.car_.suspensionRB_.wheel_.tire_.pressure_ },
            { "Car.SuspensionRB.Wheel.Tire.Temperature" , (x) => x.car_.suspensionRB_.wheel_.tire_.temperature_ },
            { "Car.SuspensionRB.Wheel.Tire.CarcassTemperature" , (x) => x.car_.suspensionRB_.wheel_.tire_.carcassTemperature_ },
            { "Car.SuspensionRB.Wheel.Tire.TreadTemperature" , (x) => x.car_.suspensionRB_.wheel_.tire_.treadTemperature_ },
            { "Car.SuspensionRB.Wheel.Tire.CurrentSegment" , (x) => x.car_.suspensionRB_.wheel_.tire_.currentSegment_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment1.Temperature" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment1_.temperature_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment1.Wear" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment1_.wear_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment2.Temperature" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment2_.temperature_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment2.Wear" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment2_.wear_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment3.Temperature" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment3_.temperature_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment3.Wear" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment3_.wear_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment4.Temperature" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment4_.temperature_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment4.Wear" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment4_.wear_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment5.Temperature" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment5_.temperature_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment5.Wear" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment5_.wear_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment6.Temperature" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment6_.temperature_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment6.Wear" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment6_.wear_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment7.Temperature" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment7_.temperature_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment7.Wear" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment7_.wear_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment8.Temperature" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment8_.temperature_ },
            { "Car.SuspensionRB.Wheel.Tire.Segment8.Wear" , (x) => x.car_.suspensionRB_.wheel_.tire_.segment8_.wear_ },
        };

        /// <summary>
        /// Returns true and fills result from the start of buffer when buffer holds at least one
        /// full record. Otherwise it returns false and result is zeroed. Only the first
        /// Marshal.SizeOf(TelemetryData) bytes are read, and any trailing bytes are ignored. A null
        /// buffer throws when Length is read, before any handle is allocated.
        /// </summary>
        public static bool FromBytes(byte[] buffer, out TelemetryData result)
		{
			// The minimum length is the marshalled size of the whole struct, nested members
			// included. For example, if that size is N bytes, a buffer of N - 1 bytes is rejected
			// here, while buffers of N or N + 10 bytes pass. Without this check, the copy below
			// would read past the end of the array.
			if (buffer.Length < Marshal.SizeOf(typeof(TelemetryData)))
			{
				// An out parameter must be assigned on every path, so the failure path hands back
				// a default struct whose fields are all zero.
				result = new TelemetryData();

				// Callers must test this bool rather than the contents of result, because a zeroed
				// record cannot be told apart from real data that happens to be zero.
				return false;
			}

			// Declared before the try so that the finally block can see it.
			GCHandle handle = default;
			try
			{
				// Pinning stops the garbage collector from moving the array while its raw address
				// is in use. Without it, the address taken below could point to memory the array
				// no longer occupies.
				handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);

				// PtrToStructure builds a new boxed TelemetryData from the bytes at the pinned
				// address, following the struct's declared layout, and the cast unboxes it into
				// result. Multi-byte fields are read in the host's byte order, so the buffer must
				// already be in that order.
				result = (TelemetryData)Marshal.PtrToStructure(
                    handle.AddrOfPinnedObject(),
					typeof(TelemetryData));

				// The finally block still runs before control leaves the method, so the pin is
				// released after a successful read as well.
				return true;
			}
			finally
			{
				// Releases the pin on the normal return and also when the copy throws. A handle
				// left allocated would keep the buffer fixed in memory.
				handle.Free();
			}
		}

        /// <summary>
        /// Returns a new array of every key in the accessor table, which is exactly the set of
        /// names TelemetryValueByName accepts. Changing the returned array does not alter the
        /// table. Entries come in dictionary enumeration order, so callers should match entries by
        /// name, not by position.
        /// </summary>
        public static string[] GetValueList() { return accessors_.Keys.ToArray(); }

        /// <summary>
        /// Looks name up in the shared accessor table, runs the matching delegate against this
        /// instance, and pairs the result with the name. For example, "Car.Speed" yields a
        /// TelemetryValue holding "Car.Speed" and the boxed value of car_.speed_.
        /// </summary>
        public TelemetryValue TelemetryValueByName(string name)
        {
            // A null name makes ContainsKey throw ArgumentNullException, not the unknown-name
            // exception below.
            if (accessors_.ContainsKey(name))
            {
                // The table is only read here and never modified, so the key found just above is
                // still present for this indexer.
                Func<TelemetryData, object> f = accessors_[name];
                // f(this) receives a copy of this struct, and the field is boxed during that call.
                // The returned value is therefore a snapshot, and later changes to this instance
                // do not reach it.
                return new TelemetryValue(name, f(this));
            }
            // Reached for any name not in the table, including one that differs only in case, such
            // as "car.speed" instead of "Car.Speed".
            throw new UnknownTelemetryValueException(name);
        }

        #endregion
    }
}
