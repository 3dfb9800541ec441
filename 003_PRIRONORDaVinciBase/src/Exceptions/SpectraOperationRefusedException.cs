/*
 * Another subclass of SpectraException that only adds a type, so it carries nothing beyond what
 * the base stores and handlers tell it apart by type alone.
 */
using System;
using PRIRONOR.Spectra.BaseFramework.Exceptions;


namespace PRIRONOR.DaVinci.Base.Exceptions
{
    public class SpectraOperationRefusedException : SpectraException
    {
        #region Construction and destruction

        public SpectraOperationRefusedException()
        {
        }

        /// <summary>
        /// Hands the message to the base constructor unchanged.
        /// </summary>
        public SpectraOperationRefusedException(string message)
            : base(message)
        {
        }

        public SpectraOperationRefusedException(string message, Exception exception)
            : base(message, exception)
        {
        }

        #endregion
    }
}
