using System;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Raised when rpc arguments cannot be read from or written to a message; sent to a caller as
    /// exception id 3.
    /// </summary>
    [Serializable]
    public class SerializationException : Exception
    {
        public SerializationException()
            : base("The rpc message could not be (de)serialized.")
        {
        }

        public SerializationException(string message)
            : base(message)
        {
        }

        public SerializationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
