/*
 * Exception type derived from SpectraException, with three constructors that pass nothing, a
 * message, or a message and an inner exception to the base.
 */
using System;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
    public class DosingLiftNoVialDetectedException : SpectraException
    {

        public DosingLiftNoVialDetectedException()
        {
        }

        public DosingLiftNoVialDetectedException(String message):base(message)
        {
        }

        public DosingLiftNoVialDetectedException(String message, Exception exception) : base(message, exception)
        {
        }
    }
}
