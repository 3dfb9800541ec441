namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    using System;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Events;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;

    /// <summary>
    /// Interface to provide information about a dosing head.
    /// </summary>
    public interface IDosingHeadInformationProvider
    {
        /// <summary>
        /// Gets the connection status of the dosing head.
        /// </summary>
        DosingHeadConnectionStatus ConnectionStatus { get; }

        /// <summary>
        /// Is raised when <see cref="ConnectionStatus" /> has changed.
        /// </summary>
        event EventHandler<DataEventArgs<DosingHeadConnectionStatus>> ConnectionStatusChanged;

        /// <summary>
        /// Gets the substance data of the currently connected dosing head.
        /// </summary>
        DosingHeadSubstanceData CurrentSubstanceData { get; }

        /// <summary>
        /// Is raised when <see cref="CurrentSubstanceData" /> has changed.
        /// </summary>
        event EventHandler<DataEventArgs<DosingHeadSubstanceData>> CurrentSubstanceDataChanged;
    }
}
