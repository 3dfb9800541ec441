/*
 * Immutable event argument that carries one value of any type, fixed at construction; ToString
 * renders it for logs, quoting strings and showing null as <null>.
 */
using System;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.Base.Events
{
    public class DataEventArgs<TData> : EventArgs
    {
        private readonly TData _data;

        public DataEventArgs(TData data)
        {
            _data = data;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>The data.</returns>
        public TData Data
        {
            get { return _data; }
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // A string abc gives Data: 'abc', the number 5 gives Data: 5, and a null reference
            // gives Data: <null>.
            return ReferenceEquals(null, Data) ? "Data: <null>" : Data is string ? "Data: '{0}'".FormatInvariant(Data) : "Data: {0}".FormatInvariant(Data);
        }
    }
}
