using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

namespace PRIRONOR.DaVinci.BusinessLogic.Bridge
{
	/// <summary>
	/// Gives each DeviceType its index in a fixed list. Compare returns second minus first, so
	/// sorting goes from the end of the list to the start, with Undefined first and SyringePump
	/// last (device types after the list come before them).
	/// </summary>
	class DeviceTypeComparer : IComparer<DeviceType>
	{
		private static readonly Dictionary<DeviceType, int> DeviceTypeMap;

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "If a new DeviceType is added, developer will immediately be reminded to update this listing.")]
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static DeviceTypeComparer()
		{
			DeviceTypeMap = new Dictionary<DeviceType, int>();

			var deviceTypeOrder = new List<DeviceType> { 
				DeviceType.SyringePump, 
				DeviceType.SyringePumpHead, 
				DeviceType.PressurePumpSensor, 
				DeviceType.SamplePump, 
				DeviceType.PressureSensor, 
				DeviceType.GasSensor, 
				DeviceType.TemperatureSensor, 
				DeviceType.TemperatureSensorBlock, 
				DeviceType.NozzleInk, 
				DeviceType.NozzleDye, 
				DeviceType.NozzleSrb,
				DeviceType.ValveInk,
				DeviceType.ValveDye,
				DeviceType.ValveSrb,
				DeviceType.BottleSensorLarge,
				DeviceType.BottleSensorSmall,
				DeviceType.ValveManifold,
				DeviceType.Undefined,
			};

			// The balance's own device types (the Magnus, Precious and Modulus devices) are not in
			// the list; they rank after it, by their value. A value with two names is taken once.
			foreach (var deviceType in EnumHelper.GetValues<DeviceType>())
			{
				int pos = deviceTypeOrder.IndexOf(deviceType);
				DeviceTypeMap[deviceType] = pos >= 0 ? pos : deviceTypeOrder.Count + (int)deviceType;
			}
		}

		public int Compare(DeviceType deviceType1, DeviceType deviceType2)
		{
			// For example, Undefined (17) against SyringePump (0) gives -17, so Undefined sorts
			// first; a device type after the list sorts before Undefined.
			return checked(DeviceTypeMap[deviceType2] - DeviceTypeMap[deviceType1]);
		}
	}
}
