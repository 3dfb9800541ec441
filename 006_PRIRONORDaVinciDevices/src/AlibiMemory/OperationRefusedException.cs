/*
 * Exception for a refused operation, derived from SpectraException. It is built either from a
 * message or by wrapping another exception under the fixed message "Operation refused".
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class OperationRefusedException : SpectraException
    {
        public OperationRefusedException(string message) : base(message)
        {
        }

        public OperationRefusedException(Exception exception) : base("Operation refused", exception)
        {
        }
    }
}
