/*
 * Builds the display and sound section of the balance settings printout. The ReportBody getter
 * makes a fresh BalanceSettingsDisplaySoundReportDataAdapter and hands it to ReportList.Create
 * inside a one-element array. The lambda therefore builds exactly one Report: a Header2 heading
 * followed by eight Body2 lines, none of them conditional.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
	public class BalanceSettingsDisplaySoundReport : Report
	{
		public static IReportPart ReportBody
		{
			get
			{
				// Created on every get, so each access reads the balance settings as they are at
				// that moment.
				var dataAdapter = new BalanceSettingsDisplaySoundReportDataAdapter();

				// The array wrapper lets the single adapter go through ReportList.Create, which
				// takes a collection.
				return ReportList.Create(new[] { dataAdapter },
					displayReportDataAdapter =>
					{
						Report report = new Report
						{
							ReportParts = new List<IReportPart>
							{
								{ new ReportLine(Outline.Header2, "{StripPrintoutDisplaySoundHeader}") },
								{ new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsDisplayBrightness}", displayReportDataAdapter.DisplayBrightness) },
								{ new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsSoundVolume}", displayReportDataAdapter.SoundVolume) },

								{ new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsPlaySoundOnKeyPress}", displayReportDataAdapter.PlaySoundOnKeyPress) },
								{ new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsPlaySoundOnInfo}", displayReportDataAdapter.PlaySoundOnInfo) },
								{ new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsPlaySoundOnWarning}", displayReportDataAdapter.PlaySoundOnWarning) },
								{ new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsPlaySoundOnError}", displayReportDataAdapter.PlaySoundOnError) },

								{ new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsStatusLightMode}", displayReportDataAdapter.StatusLightMode) },
								{ new ReportLine(Outline.Body2, "{StripPrintoutBalanceSettingsStatusLightBrightness}", displayReportDataAdapter.StatusLightBrightness) }
							}
						};
						return report;
					});
			}
		}
	}
}
