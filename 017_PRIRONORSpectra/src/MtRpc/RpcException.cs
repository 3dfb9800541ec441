/*
 * Base for RPC errors identified by a numeric id. The message joins the decimal id, the
 * description and any text with " - ", so id 0x401 with "No entry" gives "1025 - No entry".
 */
using System;

namespace PRIRONOR.Spectra.MtRpc
{
    public abstract class RpcException : Exception
    {
        public short ExceptionId { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// Null unless the constructor that takes text was used.
        /// </summary>
        public string Text { get; private set; }

        protected RpcException(short exceptionId, string description)
            : base(String.Concat(exceptionId, " - ", description))
        {
            ExceptionId = exceptionId;
            Description = description;
        }

        protected RpcException(short exceptionId, string description, Exception exception)
            : base(String.Concat(exceptionId, " - ", description), exception)
        {
            ExceptionId = exceptionId;
            Description = description;
        }

        protected RpcException(short exceptionId, string description, string text)
            : base(String.Concat(exceptionId, " - ", description, " - ", text))
        {
            ExceptionId = exceptionId;
            Description = description;
            Text = text;
        }
    }
}
