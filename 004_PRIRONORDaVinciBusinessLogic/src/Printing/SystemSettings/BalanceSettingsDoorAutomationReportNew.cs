/*
 * Lays out the door automation part of the balance settings printout from the data collected by
 * BalanceSettingsDoorAutomationReportDataAdapter. ReportBody builds a fresh data adapter on each
 * access, so the configuration is read anew every time. It then assembles a header, the user
 * settings per door, a system defaults subheader and the default settings per door.
 * GetDoorSettingsBody turns one door's settings adapter into lines, and each nested Report is
 * constructed with the flag that ties its lines to a condition such as inner doors, door mode or
 * available actions.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class BalanceSettingsDoorAutomationReportNew : Report
    {
        public static IReportPart ReportBody
        {
            get
            {
                BalanceSettingsDoorAutomationReportDataAdapter reportDataAdapter = 
                    new BalanceSettingsDoorAutomationReportDataAdapter();

                // The whole section is tied to AreAnyDoorsAvailable, which is false when only Flap
                // or no door types exist. The system defaults subheader is tied to
                // AreUserSettingsAvailable, so it separates the two lists only when a user
                // settings list precedes it; otherwise the defaults follow the main header
                // directly.
                return new Report(reportDataAdapter.AreAnyDoorsAvailable)
                {
                    ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Header2, LocalizationHelper.Literal.StripPrintoutDoorAutomationHeader),
                        ReportList.Create(
                            reportDataAdapter.UserSettingsReportAdapters, 
                            dataAdapter => GetDoorSettingsBody(
                                dataAdapter, reportDataAdapter.AreMultipleDoorsAvailable)),
                        new Report(reportDataAdapter.AreUserSettingsAvailable)
                        {
                            ReportParts = new[]
                            {
                                new ReportLine(Outline.Header3, LocalizationHelper.Literal.StripPrintoutSystemDefaultsHeader) 
                            }
                        },
                        ReportList.Create(
                            reportDataAdapter.DefaultSettingsReportAdapters, 
                            dataAdapter => GetDoorSettingsBody(
                                dataAdapter, reportDataAdapter.AreMultipleDoorsAvailable))
                    }
                };
            }
        }

        /// <summary>
        /// The isPartOfMultipleDoorSettings argument is the parent's AreMultipleDoorsAvailable, and
        /// it controls both the door type title and the outline of the setting lines.
        /// </summary>
        private static IReport GetDoorSettingsBody(
            BalanceSettingsDoorAutomationSettingsReportDataAdapter adapter, bool isPartOfMultipleDoorSettings)
        {
            // With several doors, each block starts with a Body2 line naming the door type, so its
            // settings use Body4 beneath it. With a single door no title is printed and the
            // settings use Body2.
            Outline settingListOutline = isPartOfMultipleDoorSettings ? Outline.Body4 : Outline.Body2;

            // When an inner aperture exists, the main door's aperture and mode are labelled as
            // outer door, and the inner aperture gets a line of its own, so the two doors are told
            // apart.
            string doorAutomationApertureMarker = adapter.AreInnerDoorsAvailable
                ? LocalizationHelper.Literal.StripPrintoutDoorAutomationOuterDoorAperture
                : LocalizationHelper.Literal.StripPrintoutDoorAutomationDoorAperture;

            string doorModeMarker = adapter.AreInnerDoorsAvailable
                ? LocalizationHelper.Literal.StripPrintoutDoorAutomationOuterDoorMode
                : LocalizationHelper.Literal.StripPrintoutDoorAutomationDoorMode;

            // The lines come in this order: door type, inner aperture, door mode, door aperture,
            // then the actions group with the left and right door keys, the SmartView key,
            // SmartSens left and right, devices, and tare/zero result. The SmartView and SmartSens
            // lines sit inside the actions group, so they also depend on AreActionsAvailable.
            return new Report
                {
                    ReportParts = new[]
                	{
		                new Report(isPartOfMultipleDoorSettings)
		                {
			                // The title always uses Body2, independent of settingListOutline,
			                // while the settings below it use Body4.
			                ReportParts = new []
					        {
						        new ReportLine(Outline.Body2, adapter.SettingsType) 
					        }
		                },

		                new Report(adapter.AreInnerDoorsAvailable)
		                {
			                ReportParts = new[]
					        {
						        new ReportLine(
							        settingListOutline, 
							        LocalizationHelper.Literal.StripPrintoutDoorAutomationInnerDoorAperture, 
							        adapter.InnerDoorAutomationAperture)
					        }
		                },

		                new Report(adapter.IsDoorModeAvailable)
		                {
			                ReportParts = new[]
					        {
						        new ReportLine(
							        settingListOutline, 
							        doorModeMarker, 
							        adapter.DoorMode)
					        }
		                },

		                new Report(adapter.IsDoorAutomationApertureAvailable)
		                {
			                ReportParts = new[]
					        {
						        new ReportLine(
							        settingListOutline, 
							        doorAutomationApertureMarker, 
							        adapter.DoorAutomationAperture)
					        }
		                },

		                new Report(adapter.AreActionsAvailable)
		                {
			                ReportParts = new IReportPart[]
					        {
						        new ReportLine(
							        settingListOutline, 
							        LocalizationHelper.Literal.StripPrintoutBalanceSettingsDoorKeyLeft, 
							        adapter.DoorKeyLeftAction),

						        new ReportLine(
							        settingListOutline, 
							        LocalizationHelper.Literal.StripPrintoutBalanceSettingsDoorKeyRight, 
							        adapter.DoorKeyRightAction),

						        new Report(adapter.IsSmartViewDoorKeyAvailable)
						        {
							        ReportParts = new[]
							        {
								        new ReportLine(
									        settingListOutline, 
									        LocalizationHelper.Literal.StripPrintoutBalanceSettingsDoorKeySmartView, 
									        adapter.DoorKeySmartViewAction)
							        }
						        },
						        new Report(adapter.IsSmartSensAvailable)
						        {
							        ReportParts = new[]
							        {
								        new ReportLine(
									        settingListOutline, 
									        LocalizationHelper.Literal.StripPrintoutBalanceSettingsSmartSensFunctionLeft, 
									        adapter.SmartSensLeftAction),
								        new ReportLine(
									        settingListOutline, 
									        LocalizationHelper.Literal.StripPrintoutBalanceSettingsSmartSensFunctionRight, 
									        adapter.SmartSensRightAction)
							        }
						        },

						        new ReportLine(
							        settingListOutline, 
							        LocalizationHelper.Literal.StripPrintoutDoorAutomationDoorDevicesAction, 
							        adapter.DevicesAction),

						        new ReportLine(
							        settingListOutline, 
							        LocalizationHelper.Literal.StripPrintoutDoorAutomationDoorTareZeroResultAction, 
							        adapter.TareZeroResultAction),
					        }
		                }
                	}
		        };
        }
    }
}
