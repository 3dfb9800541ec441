namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
    using PRIRONOR.DaVinci.Base.Events;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
    using System;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;

    /// <summary>
    /// Interface class of dosing head data provider
    /// </summary>
    public interface IDosingHeadDataProvider
    {
        /// <summary>
        /// Gets the dosing head connection status
        /// </summary>
        DosingHeadConnectionStatus ConnectionStatus { get; }

        /// <summary>
        /// Is raised when the dosing head connection status change
        /// </summary>
        event EventHandler<DataEventArgs<DosingHeadConnectionStatus>> ConnectionStatusChanged;

        /// <summary>
        /// Gets the dosing head id
        /// </summary>
        Guid DosingHeadId { get; }

        /// <summary>
        /// Gets the dosing head type
        /// </summary>
        DosingHeadType? DosingHeadType { get; }

        /// <summary>
        /// Gets the dosing head substance data
        /// </summary>
        DosingHeadSubstanceData CurrentSubstanceData { get; }

        /// <summary>
        /// Is raised when the substance data has change
        /// </summary>
        event EventHandler<DataEventArgs<DosingHeadSubstanceData>> CurrentSubstanceDataChanged;

        /// <summary>
        /// Gets the liquid algorithm parameter data
        /// </summary>
        LiquidAlgorithmParameterData LiquidAlgorithmParameterData { get; }

        /// <summary>
        /// Gets the dosing head production data
        /// </summary>
        DosingHeadProductionData DosingHeadProductionData { get; }

        /// <summary>
        /// Gets the general service version.
        /// </summary>
        int ServiceGeneralVersion { get; }

        /// <summary>
        /// Chooses the dosing head of the specified type.
        /// </summary>
        /// <param name="dosingHeadType">The specified dosing head type.</param>
        /// <param name="dosingHeadId">The dosing head id</param>
        void ChooseDosingHead(DosingHeadType dosingHeadType, Guid dosingHeadId);

        /// <summary>
        /// Invalidates the chosen dosing head.
        /// </summary>
        void InvalidateChosenDosingHead();

        /// <summary>
        /// Reads the initial dosing head data of the chosen dosing head.
        /// </summary>
        /// <param name="onDosingHeadDataRead">Called when the dosing head data read child process was finished.</param>
        void ReadInitialDosingHeadData(Base.Threading.AsyncCallback onDosingHeadDataRead);

        /// <summary>
        /// Reads the dosing head data of the specified dosing head.
        /// </summary>
        /// <param name="dosingHeadType">The specified dosing head type.</param>
        /// <param name="headId">The dosing head id.</param>
        /// <param name="onDosingHeadDataRead">Called when the dosing head data read child process was finished.</param>
        void ReadDosingHeadData(DosingHeadType dosingHeadType, Guid headId, Base.Threading.AsyncCallback onDosingHeadDataRead);
    }
}
