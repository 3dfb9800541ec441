/*
 * Defines the Spectra exception types, so callers can catch failures by kind. The resource branch
 * is SpectraResourceException, with invalid and unavailable resources as subclasses. Timeouts and
 * invalid operations derive straight from SpectraException. Communication failures derive from
 * SpectraOperationFailedException. Each type only offers the usual three constructors (none,
 * message, message plus inner exception), and each passes its arguments unchanged to its base
 * class without adding state.
 */
using System;

namespace PRIRONOR.Spectra.BaseFramework.Exceptions
{
    /// <summary>
    /// Because this derives from SpectraOperationFailedException, a handler for that base type also
    /// catches communication failures.
    /// </summary>
    [Serializable]
    public class SpectraCommunicationException : SpectraOperationFailedException
    {
        public SpectraCommunicationException()
        {
        }

        public SpectraCommunicationException(string message) : base(message)
        {
        }

        public SpectraCommunicationException(string message, Exception exception) : base(message, exception)
        {
        }
    }
    public class SpectraInvalidOperationException : SpectraException
    {
        public SpectraInvalidOperationException()
        {
        }

        public SpectraInvalidOperationException(string message) : base(message)
        {
        }

        public SpectraInvalidOperationException(string message, Exception exception) : base(message, exception)
        {
        }
    }
    /// <summary>
    /// Catching this type covers both SpectraInvalidResourceException and
    /// SpectraUnavailableResourceException, which derive from it.
    /// </summary>
    [Serializable]
    public class SpectraResourceException : SpectraException
    {
        public SpectraResourceException()
        {
        }

        public SpectraResourceException(string message) : base(message)
        {
        }

        public SpectraResourceException(string message, Exception exception) : base(message, exception)
        {
        }
    }

    [Serializable]
    public class SpectraInvalidResourceException :SpectraResourceException
    {
        public SpectraInvalidResourceException()
        {
        }

        public SpectraInvalidResourceException(string message) : base(message)
        {
        }

        public SpectraInvalidResourceException(string message, Exception exception) : base(message, exception)
        {
        }
    }

    /// <summary>
    /// Sits outside the resource branch, so a catch for SpectraResourceException does not intercept
    /// timeouts.
    /// </summary>
    [Serializable]
    public class SpectraTimeoutException : SpectraException
    {
        public SpectraTimeoutException()
        {
        }

        public SpectraTimeoutException(string message) : base(message)
        {
        }

        public SpectraTimeoutException(string message, Exception exception) : base(message, exception)
        {
        }
    }

    [Serializable]
    public class SpectraUnavailableResourceException : SpectraResourceException
    {
        public SpectraUnavailableResourceException()
        {
        }

        public SpectraUnavailableResourceException(string message) : base(message)
        {
        }

        public SpectraUnavailableResourceException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
