/*
 * Liquid head version of the dosing head data service. It reads and writes production, substance
 * and algorithm parameter data, and adds a combined ReadData call controlled by ReadOptions. Each
 * call takes a head reservation id rather than a head id. The caller gets that id from the
 * inherited reserve methods and hands it back through ReleaseDosingHeadDataSource. Every result
 * arrives through an async callback.
 */
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public interface ILiquidDosingHeadDataService : IDosingHeadDataService, IDosingHeadDataEventSource
    {
        /// <summary>
        /// Default liquid algorithm parameters, available as a property without any reservation.
        /// </summary>
        LiquidAlgorithmParameterData DefaultAlgorithmParameter { get; }

        void ReadData(
            System.Guid headReservationId,
            ReadOptions readOptions,
            AsyncCallback<LiquidDosingHeadData> onDataRead);

        void ReadProductionData(System.Guid headReservationId, AsyncCallback<DosingHeadProductionData> onProductionDataRead);

        void ReadSubstanceData(
            System.Guid headReservationId,
            AsyncCallback<LiquidDosingHeadSubstanceData> onSubstanceDataRead);

        void ReadLiquidDosingAlgorithmData(
            System.Guid headReservationId,
            AsyncCallback<LiquidAlgorithmParameterData> onAlgorithmDataRead);

        void WriteLiquidDosingProductionData(
            System.Guid headReservationId,
            DosingHeadProductionData productionData,
            AsyncCallback onProductionDataWritten);

        void WriteLiquidDosingSubstanceData(
            System.Guid headReservationId,
            LiquidDosingHeadSubstanceData substanceData,
            AsyncCallback onSubstanceDataWritten);

        void WriteLiquidDosingAlgorithmData(
            System.Guid headReservationId,
            LiquidAlgorithmParameterData liquidAlgorithmParam,
            AsyncCallback onAlgorithmDataWritten);
    }
}
