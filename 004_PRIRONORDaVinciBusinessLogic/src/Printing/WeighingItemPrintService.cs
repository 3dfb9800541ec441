/*
 * Creates the label print job for one weighing item. It wraps task-level label data in an adapter
 * chosen by the item's weighing-method interface, then hands it to the print service with the
 * configured print count and a cut flag. The job is only returned, not processed here.
 */
using System;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting.Label;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.Label;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.Label;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration.Label;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Printing;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing
{
	public class WeighingItemPrintService : Methods.IWeighingItemPrintService
	{
		private readonly IPrintService _printService;
		private readonly ILocalization _localization;
		private readonly IBalanceSettings _balanceSettings;

		public WeighingItemPrintService(IPrintService printService, ILocalization localization, IBalanceSettings balanceSettings)
		{
			_printService = printService;
			_localization = ParameterHelper.ThrowIfNull(localization, "localization");
			_balanceSettings = ParameterHelper.ThrowIfNull(balanceSettings, "balanceSettings");
		}

		#region IWeighingItemPrintService-Members

		/// <summary>
		/// Cutting is requested only when the item's task and method are both present and the
		/// cutting mode is AfterEachLabel; a null Task or Method gives false. The type checks run
		/// in order, so an item implementing several of these interfaces uses the first match, and
		/// a type matching none throws NotSupportedException.
		/// </summary>
		public IPrintJob<IPrinter> PrintLabel(IWeighingItem item)
		{
			var isCutAfterLabel = item.Task != null && item.Task.Method != null &&
				item.Task.Method.LabelCuttingMode == LabelCuttingMode.AfterEachLabel;

			var baseData = new Methods.WeighingTaskLabelData(item.Task);

			var generalWeighingItem = item as IGeneralWeighingItem;
			if (generalWeighingItem != null)
			{
				return PrintLabel(new GeneralWeighingItemLabelData(generalWeighingItem, baseData),
					isCutAfterLabel);
			}
			var pieceCountingItem = item as IPieceCountingItem;
			if (pieceCountingItem != null)
			{
				return PrintLabel(new PieceCountingItemLabelData(pieceCountingItem, baseData), isCutAfterLabel);
			}
			var simpleFormulationItem = item as ISimpleFormulationItem;
			if (simpleFormulationItem != null)
			{
				return PrintLabel(new SimpleFormulationItemLabelData(simpleFormulationItem, baseData), isCutAfterLabel);
			}
			var titrationItem = item as ITitrationItem;
			if (titrationItem != null)
			{
				return PrintLabel(new TitrationItemLabelData(titrationItem, baseData), isCutAfterLabel);
			}
			var automatedDosingItem = item as IAutomatedDosingItem;
			if (automatedDosingItem != null)
			{
				return PrintLabel(new AutomatedDosingItemLabelData(automatedDosingItem, baseData), isCutAfterLabel);
			}
			var solutionItem = item as ISolutionItem;
			if (solutionItem != null)
			{
				// Only solution items need localization and balance settings to build their label
				// data.
				return PrintLabel(new SolutionItemLabelData(solutionItem, baseData, _localization, _balanceSettings), isCutAfterLabel);
			}

			throw new NotSupportedException(StringHelper.Format("Print label for item type {0} is not supported.",
				item.GetType().Name));
		}

		/// <summary>
		/// The number of copies comes from the adapter's label configuration, so each item type
		/// controls its own print count.
		/// </summary>
		private IPrintJob<IPrinter> PrintLabel(ILabelDataAdapter<LabelFieldId> labelDataAdapter, bool cut)
		{
			int printCount = labelDataAdapter.LabelConfiguration.LabelPrintCount;
			return _printService.PrintLabel(new BaseLabel<LabelFieldId>(labelDataAdapter), printCount, cut);
		}

		#endregion
	}
}
