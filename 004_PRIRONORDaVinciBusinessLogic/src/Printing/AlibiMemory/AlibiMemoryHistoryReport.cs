/*
 * Lays out the alibi memory history printout as a header with balance info, the filter settings,
 * one block per stored record, and a footer with a signature field. Each record's layout depends
 * on whether its checksum verified.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Common;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.AlibiMemory
{
	public class AlibiMemoryHistoryReport : Report
	{
		private AlibiMemoryHistoryReportDataAdapter Adapter { get; set; }

		public AlibiMemoryHistoryReport(AlibiMemoryHistoryReportDataAdapter adapter)
		{
			// Adapter has to be set before ReportParts is built, because the ReportBody getter
			// reads it.
			Adapter = adapter;

			ReportParts = new[] { ReportTemplate.GetReportHeaderWithBalanceInfo("{StripPrintoutAlibiMemoryHistoryHeader}", adapter),
				FilterReport.GetFilterReportBody(adapter),
				ReportBody,
				ReportTemplate.GetReportFooterWithSignatureField() };
		}

		public IReportPart ReportBody
		{
			get
			{
				// A new list part is built each time the getter runs, with one sub-report per
				// record adapter.
				return ReportList.Create(Adapter.AlibiMemoryReportDataAdapters, dataAdapter =>
				{
					Report report = dataAdapter.IsChecksumOk ? GetValidRecordsReport(dataAdapter) : GetInvalidRecordsReport(dataAdapter);
					return report;
				});
			}
		}

		private static Report GetValidRecordsReport(AlibiMemoryReportDataAdapter dataAdapter)
		{
			return new Report
			{
				ReportParts = new IReportPart[]
				{
					new ReportLine(Outline.Header1, AlibiMemoryReportDataAdapter.ReportTitle),
					new ReportLine(Outline.Header1, "{StripPrintoutAlibiRecordId}", dataAdapter.Id),
					new ReportLine(Outline.Body1, "{StripPrintoutAlibiRecordGenerationTimestamp}", dataAdapter.GenerationTimestamp),
					new ReportLine(Outline.Body1, "{StripPrintoutAlibiRecordNetWeight}", dataAdapter.NetWeightValue),
					new Report(dataAdapter.IsTared)
					{
						ReportParts = new IReportPart[] { new ReportLine(Outline.Body1, "{StripPrintoutAlibiRecordTare}", dataAdapter.TareWeightValue) }
					},
					new ReportLine(Outline.Body1, "{StripPrintoutAlibiRecordTareStatus}", dataAdapter.TareStatus),
					new ReportLine(Outline.Body1, "{StripPrintoutAlibiRecordChecksum}", dataAdapter.ChecksumOk)
				}
			};
		}

		/// <summary>
		/// When the checksum fails, none of the record's fields are printed, only the title and the
		/// checksum status.
		/// </summary>
		private static Report GetInvalidRecordsReport(AlibiMemoryReportDataAdapter dataAdapter)
		{
			return new Report
			{
				ReportParts = new IReportPart[]
				{
					new ReportLine(Outline.Header1, AlibiMemoryReportDataAdapter.ReportTitle),
					new ReportLine(Outline.Body1, "{StripPrintoutAlibiRecordChecksum}", dataAdapter.ChecksumOk)
				}
			};
		}
	}
}
