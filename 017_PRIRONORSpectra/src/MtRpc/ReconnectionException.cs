/*
 * Defines an exception type derived from SpectraException, with the three usual constructors and a
 * public short constant Id set to 4.
 */
using System;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.Spectra.MtRpc
{
    public class ReconnectionException : SpectraException
    {
        public const short Id = 4;
        
        public ReconnectionException()
        {}
        
        public ReconnectionException(string message) : base(message)
        {}

        public ReconnectionException(string message, Exception exception) : base(message, exception)
        {}
    }
}
