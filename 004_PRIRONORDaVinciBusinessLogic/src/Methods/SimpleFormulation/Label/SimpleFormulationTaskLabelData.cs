/*
 * Supplies label text for a simple formulation task, overriding the WeighingTaskLabelData base for
 * flask volume, expiry date and production date. Every other field ID is delegated to that base,
 * for both values and captions. Dates use the balance's configured date format, switched to its
 * western equivalent when the configured format is Asian.
 */
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.Label
{
	/// <summary>
	/// Implementation of <see cref="ILabelData{T}"/> for <see cref="ISimpleFormulationTask"/>.
	/// </summary>
	public class SimpleFormulationTaskLabelData: WeighingTaskLabelData
	{
		/// <summary>
		/// Same task the base receives, kept typed so flask volume and the dates can be read.
		/// </summary>
		private readonly ISimpleFormulationTask _task;

		/// <summary>
		/// Constructor
		/// </summary>
		public SimpleFormulationTaskLabelData(ISimpleFormulationTask task):
			base(task)
		{
			// Checked only after the base constructor has already been given task.
			_task = ParameterHelper.ThrowIfNull(task, "task");
		}

		/// <summary>
		/// Returns string of the specified existing particular field.
		/// </summary>
		public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
		{
			switch (textFieldId)
			{
				case LabelFieldId.CurrentFlaskVolume:
					// Null volume prints "---". Otherwise the text is the number as NumberHelper
					// formats it, a space, and the translated flask volume unit. Invariant culture
					// affects only the joining format.
					return _task.FlaskVolume == null
						? "---"
						: string.Format(
							CultureInfo.InvariantCulture,
							"{0} {1}",
							NumberHelper.ToString(_task.FlaskVolume),
							"{MethodSettingsSimpleFormulationFlaskVolumeUnit}".Translate());

				case LabelFieldId.ExpiryDate:
					// Labels never use an Asian date layout. In that case the western format from
					// the balance settings replaces the configured one; otherwise DateFormat is
					// used unchanged.
					return SystemSettings.Balance.IsDateFormatAsian()
						? PrintHelper.FormatDate(_task.ExpiryDate, SystemSettings.Balance.GetWesternDateFormat())
						: PrintHelper.FormatDate(_task.ExpiryDate, SystemSettings.Balance.DateFormat);

				case LabelFieldId.ProductionDate:
					// Same date-format rule as the expiry date.
					return SystemSettings.Balance.IsDateFormatAsian()
						? PrintHelper.FormatDate(_task.ProductionDate, SystemSettings.Balance.GetWesternDateFormat())
						: PrintHelper.FormatDate(_task.ProductionDate, SystemSettings.Balance.DateFormat);

				default:
					return base.GetFieldValue(textFieldId, printVariables);
			}
		}

		/// <summary>
		/// Returns string of the specified existing particular field label, translated into the language set in application.
		/// </summary>
		/// <param name="textFieldId">Field ID</param>
		/// <returns>Field label string</returns>
		public override string GetFieldLabel(LabelFieldId textFieldId)
		{
			switch (textFieldId)
			{
				case LabelFieldId.CurrentFlaskVolume:
				case LabelFieldId.ExpiryDate:
				case LabelFieldId.ProductionDate:
					// The three fields handled above take their captions from the enum's label
					// translation.
					return textFieldId.TranslateLabelPrintoutEnum();

				default:
					return base.GetFieldLabel(textFieldId);
			}
		}
	}
}
