/*
 * Defines the domain data and errors for position control: a move result pairing a status with a
 * decimal position, capabilities that give the position range, accuracy and device name, and two
 * exceptions for a refused operation and an initialization error. All the data types are immutable
 * after construction.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
	/// <summary>
	/// The domain counterpart of MoveToAbsolutePositionResultReceivedEventArgs, using a decimal
	/// position and a status type outside MtRpc.
	/// </summary>
	public class MoveToAbsolutePositionResult
	{
		public MoveToAbsolutePositionResult(MoveToAbsolutePositionStatus status, decimal position)
		{
			Status = status;
			Position = position;
		}

		public MoveToAbsolutePositionStatus Status { get; private set; }

		public decimal Position { get; private set; }
	}

	/// <summary>
	/// The constructor takes the range bounds as given, with no check that MinPosition is at most
	/// MaxPosition.
	/// </summary>
	public class PositionControlCapabilities
	{
		public PositionControlCapabilities(decimal minPosition, decimal maxPosition, decimal accuracy, string deviceName)
		{
			MinPosition = minPosition;
			MaxPosition = maxPosition;
			Accuracy = accuracy;
			DeviceName = deviceName;
		}

		public decimal MinPosition { get; private set; }

		public decimal MaxPosition { get; private set; }

		public decimal Accuracy { get; private set; }

		public string DeviceName { get; private set; }
	}

	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class PositionControlOperationRefusedException : SpectraException
	{
		public PositionControlOperationRefusedException()
			: base("Operation refused")
		{
		}
	}

	/// <summary>
	/// Unlike the refusal exception, this one reports a failure to initialize; both carry only a
	/// fixed message.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class PositionControlInitializationErrorException : SpectraException
	{
		public PositionControlInitializationErrorException()
			: base("InitializationError")
		{
		}
	}
}
