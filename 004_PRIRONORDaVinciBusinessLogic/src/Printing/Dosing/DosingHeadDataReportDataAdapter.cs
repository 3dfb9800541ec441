/*
 * Makes DosingHeadDataPrintAdapter usable as a ReportDataAdapter for DosingHeadDataReport by
 * forwarding each property unchanged. Nothing is cached: every read goes to the wrapped adapter,
 * which recomputes its string each time, including the "---" fallbacks and the translated units.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing
{
    public class DosingHeadDataReportDataAdapter : ReportDataAdapter
    {
        private readonly DosingHeadDataPrintAdapter _adapter;

        public DosingHeadDataReportDataAdapter(DosingHeadDataPrintAdapter adapter)
        {
            // Rejecting null here lets every forwarding getter work without its own null check.
            _adapter = ParameterHelper.ThrowIfNull(adapter, "adapter");
        }

        public bool IsLiquidHead
        {
            // Forwarded so the report can tie its density section to liquid heads.
            get { return _adapter.IsLiquidHead;}
        }

        public string HeadType
        {
            get { return _adapter.HeadType; }
        }

        public string HeadId
        {
            get { return _adapter.HeadId; }
        }

        public string Substance
        {
            get { return _adapter.Substance; }
        }

        public string LotId
        {
            get { return _adapter.LotId; }
        }

        public string FillingDate
        {
            get { return _adapter.FillingDate; }
        }

        public string ExpiryDate
        {
            get { return _adapter.ExpiryDate; }
        }

        public string InfoId1Name
        {
            get { return _adapter.InfoId1Name; }
        }

        public string InfoId2Name
        {
            get { return _adapter.InfoId2Name; }
        }

        public string InfoId3Name
        {
            get { return _adapter.InfoId3Name; }
        }

        public string InfoId1Value
        {
            get { return _adapter.InfoId1Value; }
        }

        public string InfoId2Value
        {
            get { return _adapter.InfoId2Value; }
        }

        public string InfoId3Value
        {
            get { return _adapter.InfoId3Value; }
        }

        public string MolMass
        {
            get { return _adapter.MolMass; }
        }

        public string Purity
        {
            get { return _adapter.Purity; }
        }

        public string Density
        {
            get { return _adapter.Density; }
        }
    }
}
