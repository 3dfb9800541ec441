using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.Communication;

namespace PRIRONOR.DaVinci.Base.Communication
{
    /// <summary>
    /// Factory class for SICS ports.
    /// </summary>
    public class SicsPortFactory : ISicsPortFactory
    {
        /// <summary>
        /// Creates a writable SICS port around the given <paramref name="socket"/>.
        /// </summary>
        /// <param name="socket">The underlying socket to use for the port.</param>
        /// <param name="writeOnly">
        /// A value indicating whether the port is read and write (<c>false</c>)
        /// or write-only (<c>true</c>). When <c>true</c>, replies must not be awaited, when
        /// <c>false</c> replies must be awaited.</param>
        /// <returns>
        /// A <see cref="IWritableSicsPort"/> instance for the given <paramref name="socket"/>
        /// ready to use (but not yet started).
        /// </returns>
        public IWritableSocketSicsPort CreateWritableSocketSicsPort(ISocket socket, bool writeOnly)
        {
            // Every port from this factory has a 1024-character command length limit.
            return new WritableSocketSicsPort(socket, writeOnly, 1024);
        }
    }
}
