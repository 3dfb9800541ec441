/*
 * Contract for an incremental parser that consumes raw bytes from a buffer at a ref offset,
 * advances that offset, and raises CommandComplete when a command finishes.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.PellaLix.Core
{
    public interface ISicsParser
    {
        event EventHandler<SicsCommandEventArgs> CommandComplete;

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        bool HandleCommandData(byte[] dataBuffer, ref int offset);

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#")]
        bool HandleCommandData(byte[] dataBuffer, int dataLength, ref int offset);
    }
}
