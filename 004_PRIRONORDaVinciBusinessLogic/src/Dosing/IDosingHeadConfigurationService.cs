/*
 * Manages dosing heads for configuration. The service is told when heads are added or removed, and
 * it keeps the connected heads keyed by id along with the head on the dosing module. It prepares
 * attached heads and reads and writes head tag data for editing, viewing and copying, separately
 * for powder and liquid heads. Asynchronous results come through callbacks, state changes through
 * its events, and failed writes can be retried with the tag UID.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public interface IDosingHeadConfigurationService
    {
        event EventHandler<DosingHeadInitializationStateChangedEventArgs> DosingHeadInitializationStateChanged;
        event EventHandler<DosingHeadUserDataChangedEventArgs> DosingHeadUserDataChanged;
        event EventHandler<DosingHeadListChangedEventArgs> ConnectedDosingHeadListChanged;
        event EventHandler<ExternalReaderConnectionStateChangedEventArgs> ExternalReaderConnectionStateChanged;

        bool IsDosingHeadInvalid { get; }
        bool IsDosingModuleActive { get; }
        DosingHeadDescriptor ConnectedHeadOnDosingModule { get; }

        PowderAlgorithmParameterData DefaultPowderAlgorithmParameter { get; }
        LiquidAlgorithmParameterData DefaultLiquidAlgorithmParameter { get; }
        /// <summary>
        /// Connected heads keyed by head Guid, each with a DosingHeadDescriptor.
        /// ConnectedHeadOnDosingModule singles out the one on the dosing module.
        /// </summary>
        IDictionary<Guid, DosingHeadDescriptor> ConnectedDosingHeads { get; }
        ExternalReaderConnectionState ExternalReaderConnectionState { get; }

        /// <summary>
        /// Head attach and detach are reported to the service through these two calls. Removal
        /// needs no head type.
        /// </summary>
        void HandleDosingHeadAdded(Guid headId, DosingHeadType headType, DosingHeadLocation dosingHeadLocation);

        void HandleDosingHeadRemoved(Guid headId, DosingHeadLocation dosingHeadLocation);

        /// <summary>
        /// Location is nullable here, unlike in the add and remove calls. Completion is signalled
        /// through the callback.
        /// </summary>
        void PrepareAttachedPowderHead(Guid headId, DosingHeadLocation? location, AsyncCallback onPowderHeadPrepared);

        /// <summary>
        /// Powder heads have separate read calls for editing, viewing and copying, each with its
        /// own result type. Edits and copies are written back through matching write calls that
        /// take both substance and algorithm data.
        /// </summary>
        void ReadPowderDosingHeadDataForEditing(
            Guid headId,
            AsyncCallback<PowderDosingHeadDataForEditingData> onPowderDosingHeadDataRead);

        void WritePowderDosingHeadForEditing(
            Guid headId,
            PowderDosingHeadSubstanceData substanceData,
            PowderAlgorithmParameterData algorithmData,
            AsyncCallback onPowderDosingHeadWritten);

        void ReadPowderDosingHeadDataForViewing(
            Guid headId,
            AsyncCallback<PowderDosingHeadDataForViewingData> onPowderDosingHeadDataRead);

        void ReadPowderDosingHeadDataForCopying(
            Guid headId,
            AsyncCallback<PowderDosingHeadDataForCopyingData> onPowderDosingHeadDataRead);

        /// <summary>
        /// The powder test head has only prepare and view calls, with no edit or copy path. It
        /// reuses the powder viewing result type.
        /// </summary>
        void ReadPowderTestDosingHeadDataForViewing(
            Guid headId,
            AsyncCallback<PowderDosingHeadDataForViewingData> onPowderDosingHeadDataRead);

        void WritePowderDosingHeadForCopying(
            Guid headId,
            PowderDosingHeadSubstanceData substanceData,
            PowderAlgorithmParameterData algorithmData,
            AsyncCallback onPowderDosingHeadWritten);

        void PrepareAttachedPowderTestHead(
            Guid headId,
            DosingHeadLocation? location,
            AsyncCallback onPowderTestHeadPrepared);

        /// <summary>
        /// Liquid heads mirror the powder prepare, edit, view and copy calls, using liquid data
        /// types.
        /// </summary>
        void PrepareAttachedLiquidHead(Guid headId, DosingHeadLocation? location, AsyncCallback onLiquidHeadPrepared);

        void ReadLiquidDosingHeadDataForEditing(
            Guid headId,
            AsyncCallback<LiquidDosingHeadDataForEditingData> onLiquidDosingHeadDataRead);

        void WriteLiquidDosingHeadForEditing(
            Guid headId,
            LiquidDosingHeadSubstanceData substanceData,
            LiquidAlgorithmParameterData algorithmData,
            AsyncCallback onLiquidDosingHeadWritten);

        void ReadLiquidDosingHeadDataForViewing(
            Guid headId,
            AsyncCallback<LiquidDosingHeadDataForViewingData> onLiquidDosingHeadDataRead);

        void ReadLiquidDosingHeadDataForCopying(
            Guid headId,
            AsyncCallback<LiquidDosingHeadDataForCopyingData> onLiquidDosingHeadDataRead);

        void WriteLiquidDosingHeadForCopying(
            Guid headId,
            LiquidDosingHeadSubstanceData substanceData,
            LiquidAlgorithmParameterData algorithmData,
            AsyncCallback onLiquidDosingHeadWritten);

        /// <summary>
        /// The head label configuration is read and saved synchronously, unlike the tag data calls.
        /// </summary>
        ILabelConfiguration<DosingHeadLabelFieldId> ReadHeadPrintLabelConfiguration();

        void SaveHeadPrintLabelConfiguration(ILabelConfiguration<DosingHeadLabelFieldId> labelConfiguration);

        /// <summary>
        /// Retry writes take the tag UID bytes together with the head id and the full substance and
        /// algorithm data to write.
        /// </summary>
        void RetryWritePowderDosingHead(
            byte[] tagUid,
            Guid headId,
            PowderDosingHeadSubstanceData powderSubstanceData,
            PowderAlgorithmParameterData powderAlgorithmData,
            AsyncCallback onPowderDosingHeadWritten);

        void RetryWriteLiquidDosingHead(
            byte[] tagUid,
            Guid headId,
            LiquidDosingHeadSubstanceData liquidSubstanceData,
            LiquidAlgorithmParameterData liquidAlgorithmData,
            AsyncCallback onLiquidDosingHeadWritten);
    }
}
