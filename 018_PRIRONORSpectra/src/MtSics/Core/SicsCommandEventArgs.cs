using System;

using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.MtSics.Core
{
    /// <summary>
    /// The type of argument passed to a <see cref="SicsParser.CommandComplete"/>.
    /// </summary>
    public class SicsCommandEventArgs : EventArgs
    {
        public SicsCommandEventArgs(SicsCommand command)
        {
            // The constructor rejects a null command, so listeners can read Command without a null
            // check.
            Command = ParameterHelper.ThrowIfNull(command, "command");
        }

        public SicsCommand Command { get; private set; }
    }
}
