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
	/// last.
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
				DeviceType.MagnusDlc, DeviceType.MagnusCellConnector, DeviceType.MagnusWeighingDisplay,
				DeviceType.PreciousDlc, DeviceType.PreciousInclinometer,
				DeviceType.ModulusDlc, DeviceType.ModulusCalDoorInclino, DeviceType.ModulusDosingLift, DeviceType.ModulusFlapDrive,
				DeviceType.ModulusPowderDosing, DeviceType.ModulusLiquidDosing, DeviceType.ModulusSampleChanger, DeviceType.ModulusTopDoor,
				DeviceType.ModulusRfidSmartSample, DeviceType.Pump, DeviceType.ModulusInnerDoor, DeviceType.ModulusPeltier, DeviceType.ModulusMcp,
				DeviceType.ManualDosingCommunicationModule, DeviceType.DosingModuleTop, DeviceType.DosingModuleBottom, DeviceType.CarrierPuck,
				DeviceType.AutomaticDosingCommunicationModule, DeviceType.SampleChangerCommunication, DeviceType.PolyBase, DeviceType.WashArm,
				DeviceType.Tip, DeviceType.SmartScanReader, DeviceType.Dm, DeviceType.DeviceUnderTest, DeviceType.Barcode,
				DeviceType.LiquidDosingModule, DeviceType.PowderDosingModule,
				DeviceType.Undefined,
			};

			// Every enum value must appear in the list. If one is missing, the static constructor
			// throws, and the comparer fails with a TypeInitializationException on first use.
			foreach (var deviceType in EnumHelper.GetValues<DeviceType>())
			{
				int pos = deviceTypeOrder.IndexOf(deviceType);
				if (pos < 0)
				{
					throw new InvalidOperationException("Missing device type in order definition: " + deviceType);
				}

				// Names that share a value (Undefined and Unknown, ...) come once per name and keep
				// the position of the first.
				DeviceTypeMap[deviceType] = pos;
			}
		}

		public int Compare(DeviceType deviceType1, DeviceType deviceType2)
		{
			// Indexes run from 0 to 50, so the checked subtraction stays between -50 and 50. For
			// example, Undefined (50) against SyringePump (0) gives -50, so Undefined sorts first.
			return checked(DeviceTypeMap[deviceType2] - DeviceTypeMap[deviceType1]);
		}
	}
}
