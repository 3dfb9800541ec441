/*
 * Wraps one service history entry for printing. Each property gives its field as text, and a
 * missing date or an empty technician name gives ValueNotDefined.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Time;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Service
{
    public class ServiceHistoryEntryReportDataAdapter : ReportDataAdapter
    {
        private readonly ServiceHistoryEntry _data;

        public ServiceHistoryEntryReportDataAdapter(ServiceHistoryEntry data)
        {
            _data = data;
        }

        public string LastServiceDate
        {
            // A null date prints as ValueNotDefined; a set date is formatted with ToDateString.
            get { return !_data.LastServiceDate.HasValue ? ValueNotDefined : _data.LastServiceDate.Value.ToDateString(); }
        }

        public string NextServiceDate
        {
            get { return !_data.NextServiceDate.HasValue ? ValueNotDefined : _data.NextServiceDate.Value.ToDateString(); }
        }

        public string TechnicianName
        {
            // Both null and empty user names count as missing.
            get { return string.IsNullOrEmpty(_data.UserName) ? ValueNotDefined : _data.UserName; }
        }
    }
}
