/*
 * Defines the domain data and the refusal error for rotational speed control: an immutable pair of
 * rotation status and decimal speed, immutable capabilities with separate reverse and forward
 * maximum speeds, an accuracy and a device name, and an exception with a fixed message.
 */
using PRIRONOR.Spectra.BaseFramework.Exceptions;

using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
	public class RotationalSpeedAndStatus
	{
		public RotationalSpeedAndStatus(RotationStatus status, decimal speed)
		{
			Status = status;
			RotationalSpeed = speed;
		}

		public RotationStatus Status { get; private set; }

		public decimal RotationalSpeed { get; private set; }
	}

	/// <summary>
	/// Reverse and forward limits are stored separately and as given; the constructor does not
	/// check their sign or order.
	/// </summary>
	public class RotationalSpeedControlCapabilities
	{
		public RotationalSpeedControlCapabilities(decimal maxRevRotSpeed, decimal maxFwdRotSpeed, decimal accuracy, string deviceName)
		{
			MaxRevRotSpeed = maxRevRotSpeed;
			MaxFwdRotSpeed = maxFwdRotSpeed;
			Accuracy = accuracy;
			DeviceName = deviceName;
		}

		public decimal MaxRevRotSpeed { get; private set; }

		public decimal MaxFwdRotSpeed { get; private set; }

		public decimal Accuracy { get; private set; }

		public string DeviceName { get; private set; }
	}

	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class RotationalSpeedControlOperationRefusedException : SpectraException
	{
		public RotationalSpeedControlOperationRefusedException() : base("Operation refused")
		{
		}
	}
}
