/*
 * Powder head counterpart of the liquid data service, without a combined ReadData call. Reads and
 * writes of production, substance and algorithm data all take a head reservation id from the
 * inherited reserve methods. Results and write completions come back through async callbacks.
 */
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public interface IPowderDosingHeadDataService : IDosingHeadDataService, IDosingHeadDataEventSource
    {
        /// <summary>
        /// Default powder algorithm parameters, read without a reservation.
        /// </summary>
        PowderAlgorithmParameterData DefaultAlgorithmParameter { get; }

        void ReadProductionData(System.Guid headReservationId, AsyncCallback<DosingHeadProductionData> onProductionDataRead);

        void ReadSubstanceData(System.Guid headReservationId, AsyncCallback<PowderDosingHeadSubstanceData> onSubstanceDataRead);

        void ReadPowderDosingAlgorithmData(
            System.Guid headReservationId,
            AsyncCallback<PowderAlgorithmParameterData> onAlgorithmDataRead);

        void WritePowderDosingProductionData(
            System.Guid headReservationId,
            DosingHeadProductionData productionData,
            AsyncCallback onProductionDataWritten);

        void WritePowderDosingSubstanceData(
            System.Guid headReservationId,
            PowderDosingHeadSubstanceData substanceData,
            AsyncCallback onSubstanceDataWritten);

        void WritePowderDosingAlgorithmData(
            System.Guid headReservationId,
            PowderAlgorithmParameterData powderAlgorithmParam,
            AsyncCallback onAlgorithmDataWritten);
    }
}
