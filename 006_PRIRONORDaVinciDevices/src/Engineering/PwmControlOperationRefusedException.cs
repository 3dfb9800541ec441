/*
 * Declares the exception for a refused PWM control operation, which carries the fixed message
 * "Operation refused" and has only a parameterless constructor.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class PwmControlOperationRefusedException : SpectraException
	{
		public PwmControlOperationRefusedException()
			: base("Operation refused")
		{
		}
	}
}
