/*
 * Exposes the balance display and sound settings as printable strings. It keeps no state: each
 * property reads SystemSettings.Balance when accessed and converts the value with a helper chosen
 * by the kind of setting. Percent values use TranslatePercentInactive, flags use TranslateYesNo
 * and the status light mode uses TranslateStripPrintoutEnum.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Settings;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
	using SystemSettings = PRIRONOR.DaVinci.BusinessLogic.Settings.SystemSettings;

	public class BalanceSettingsDisplaySoundReportDataAdapter : ReportDataAdapter
	{
		#region General

		/// <summary>
		/// None of these properties touch instance data, so the analyzer would make them static.
		/// The suppression keeps them as instance properties, which the report reaches through an
		/// adapter instance.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "DataBinding")]
		public string DisplayBrightness => SystemSettings.Balance.DisplayBrightness.TranslatePercentInactive();

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "DataBinding")]
		public string SoundVolume => SystemSettings.Balance.SoundVolume.TranslatePercentInactive();

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "DataBinding")]
		public string PlaySoundOnKeyPress => SystemSettings.Balance.PlaySoundOnKeyPress.TranslateYesNo();

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "DataBinding")]
		public string PlaySoundOnInfo => SystemSettings.Balance.PlaySoundOnInfo.TranslateYesNo();

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "DataBinding")]
		public string PlaySoundOnWarning => SystemSettings.Balance.PlaySoundOnWarning.TranslateYesNo();

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "DataBinding")]
		public string PlaySoundOnError => SystemSettings.Balance.PlaySoundOnError.TranslateYesNo();

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "DataBinding")]
		public string StatusLightMode => SystemSettings.Balance.StatusLightMode.TranslateStripPrintoutEnum();

		/// <summary>
		/// Shares the percent helper with display brightness and sound volume, so all three print
		/// in the same form.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "DataBinding")]
		public string StatusLightBrightness => SystemSettings.Balance.StatusLightBrightness.TranslatePercentInactive();

		#endregion
	}
}
