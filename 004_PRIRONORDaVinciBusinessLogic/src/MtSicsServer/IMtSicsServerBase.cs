using System;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer
{
    /// <summary>
    /// The basic MtSics Server interface for communication with clients e.g. LabX
    /// </summary>
    public interface IMtSicsServerBase : IDisposable
    {
        /// <summary>
        /// The port is settable rather than fixed at construction. The server is IDisposable, so
        /// dispose it when finished.
        /// </summary>
        IWritableSicsPort ClientPort { get; set; }

        /// <summary>
        /// Sends I4 model and I5 serial number to the sending telegram
        /// </summary>
        void SendI4();

        /// <summary>
        /// The command categories are changed or reset by LabelManagement.
        /// The command categories have to be restored to their original state when the MtSicsServer is disposed.
        /// </summary>
        void LockCommandCategories();
    }
}
