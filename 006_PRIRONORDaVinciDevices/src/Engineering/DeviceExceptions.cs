/*
 * Declares two general device exceptions, one for an unknown error and one for an invalid
 * parameter. Both derive from SpectraException and have only a parameterless constructor, so each
 * carries its fixed message and no inner exception.
 */
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class DeviceUnknownErrorException : SpectraException
	{
		public DeviceUnknownErrorException() : base("Unknown Error")
		{
		}
	}

	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class DeviceInvalidParamException : SpectraException
	{
		public DeviceInvalidParamException() : base("Invalid Parameter")
		{
		}
	}
}
