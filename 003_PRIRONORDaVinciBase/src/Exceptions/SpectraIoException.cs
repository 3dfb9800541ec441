/*
 * Declares a SpectraException subclass with no extra members, whose three constructors forward
 * straight to the matching base constructors.
 */
using System;
using PRIRONOR.Spectra.BaseFramework.Exceptions;


namespace PRIRONOR.DaVinci.Base.Exceptions
{
    public class SpectraIOException : SpectraException
    {
        #region Construction and destruction

        /// <summary>
        /// Relies on the base parameterless constructor, so no message is supplied here.
        /// </summary>
        public SpectraIOException()
        {
        }

        public SpectraIOException(string message)
            : base(message)
        {
        }

        public SpectraIOException(string message, Exception exception)
            : base(message, exception)
        {
        }

        #endregion
    }
}
