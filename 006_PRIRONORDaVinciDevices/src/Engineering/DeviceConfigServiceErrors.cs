/*
 * Declares three exceptions for device configuration failures: a property id out of range, a
 * failed read or write, and an unsupported command. Each one derives from SpectraException and has
 * a single parameterless constructor with a fixed message, so callers can tell them apart only by
 * type.
 */
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
	/// <summary>
	/// The suppression silences the analyzer rule that asks for the standard exception
	/// constructors; this type and its two siblings define only the parameterless one.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class DeviceConfigurationIndexOutOfRangeException : SpectraException
	{
		public DeviceConfigurationIndexOutOfRangeException() : base("Property id out of range.")
		{
		}
	}

	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class DeviceConfigurationReadWriteFailedException : SpectraException
	{
		public DeviceConfigurationReadWriteFailedException() : base("Read/write failed.")
		{
		}
	}

	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class DeviceConfigurationCommandNotSupportedException : SpectraException
	{
		public DeviceConfigurationCommandNotSupportedException() : base("Command not supported.")
		{
		}
	}
}
