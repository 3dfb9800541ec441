/*
 * Holds the filter settings for an alibi memory history printout and wraps each supplied alibi
 * record in its own per-record adapter.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Common;
using PRIRONOR.DaVinci.Devices.AlibiMemory;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.AlibiMemory
{
	public class AlibiMemoryHistoryReportDataAdapter : FilterReportDataAdapter
	{
		public AlibiMemoryHistoryReportDataAdapter(DataFilterConfiguration dataFilterConfiguration, IEnumerable<AlibiRecord> records) : base(dataFilterConfiguration)
		{
			// The adapters are built once and stored in a list, so the records are enumerated only
			// here.
			AlibiMemoryReportDataAdapters = records.Select(data => new AlibiMemoryReportDataAdapter(data)).ToList();
		}

		public IEnumerable<AlibiMemoryReportDataAdapter> AlibiMemoryReportDataAdapters { get; private set; }
	}
}
