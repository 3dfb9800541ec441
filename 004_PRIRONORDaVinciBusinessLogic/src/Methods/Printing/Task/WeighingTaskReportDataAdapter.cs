/*
 * Abstract base for task-level weighing report adapters. It turns a task and its method into
 * localized, formatted strings for the method name and comment, up to three task identifiers, the
 * tolerance profile, the last adjustment time, and the leveling, GWP and min-weigh states. The
 * constructor reads routine tests and the newest passed adjustment from services once, so later
 * changes in those services do not show in an existing adapter. Subclasses supply the
 * task-specific body and the per-item result adapters.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task
{
	public abstract class WeighingTaskReportDataAdapter : ReportDataAdapter
	{
		private readonly AdjustmentData _lastPassedUserAdjustment;

		protected WeighingTaskReportDataAdapter(IWeighingTask task)
		{
			// A null task throws here, before the method or any service is read.
			Task = ParameterHelper.ThrowIfNull(task, "task");
			Method = task.Method;
			var routineTestService = ServiceLocator.Default.GetInstance<IRoutineTestService>();
			// Only tests that are both configured and enabled get a summary adapter. ToList fixes
			// the set, so IsRoutineTestAvailable and later enumerations see the same tests.
			RoutineTestSummaryReportDataAdapters = (from test in routineTestService.RoutineTests where test.IsConfigured && test.IsEnabled select new RoutineTestSummaryReportDataAdapter(test)).ToList();
			IsRoutineTestAvailable = RoutineTestSummaryReportDataAdapters.Any();
			var adjustmentService = ServiceLocator.Default.GetInstance<IAdjustmentService>();
			// Asks for at most one newest passed adjustment whose type is User or the enum's
			// default value. FirstOrDefault leaves null when none exists, and
			// LastAdjustmentTimestamp then passes null on to FormatDateTime.
			_lastPassedUserAdjustment = adjustmentService.FilterNewestPassedAdjustmentsByType(new[] { AdjustmentType.User, default(AdjustmentType) }, 1).FirstOrDefault();
		}

		protected IWeighingTask Task { get; private set; }

		protected IWeighingMethod Method { get; private set; }

		public abstract IReportPart GetTaskSpecificBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration);

		public abstract IEnumerable<WeighingResultItemReportDataAdapter> WeighingResultItemReportDataAdapters { get; }

		public IEnumerable<RoutineTestSummaryReportDataAdapter> RoutineTestSummaryReportDataAdapters { get; private set; }

		public bool IsRoutineTestAvailable { get; private set; }

		public string MethodName { get { return FormatString(LocalizationHelper.Translate(Method.MethodName)); } }

		public string MethodComment { get { return FormatString(Method.Comment); } }

		/// <summary>
		/// With TaskIdCount 2, identifiers 1 and 2 are available and 3 is not; a count of 0 hides
		/// all three.
		/// </summary>
		public bool IsIdentifier1Available { get { return Method.TaskIdCount > 0; } }

		public bool IsIdentifier2Available { get { return Method.TaskIdCount > 1; } }

		public bool IsIdentifier3Available { get { return Method.TaskIdCount > 2; } }

		public string IdentifierName1 { get { return FormatString(LocalizationHelper.Translate(Method.TaskIdName1)); } }

		public string IdentifierValue1 { get { return FormatString(Task.TaskIdValue1); } }

		public string IdentifierName2 { get { return FormatString(LocalizationHelper.Translate(Method.TaskIdName2)); } }

		public string IdentifierValue2 { get { return FormatString(Task.TaskIdValue2); } }

		public string IdentifierName3 { get { return FormatString(LocalizationHelper.Translate(Method.TaskIdName3)); } }

		public string IdentifierValue3 { get { return FormatString(Task.TaskIdValue3); } }

		/// <summary>
		/// This value is translated but, unlike its neighbours, not passed through FormatString.
		/// </summary>
		public string ToleranceProfileName { get { return LocalizationHelper.Translate(Method.ToleranceProfile.Name); } }

		public string LastAdjustmentTimestamp { get { return FormatDateTime(_lastPassedUserAdjustment == null ? null : _lastPassedUserAdjustment.AdjustmentTimestamp); } }

		public string LevelingState { get { return TranslateLevelState(Task.InLevel); } }

		public string GwpApproved
		{
			get
			{
				// Only tasks that implement IWeighingTaskWithResults and hold a non-null
				// GwpApproved print Yes or No; every other task prints ValueNotAvailable.
				var hasGwpApprovedResult = Task as IWeighingTaskWithResults;
				if (hasGwpApprovedResult != null && hasGwpApprovedResult.GwpApproved != null)
				{
					return hasGwpApprovedResult.GwpApproved.Value ? LocalizationHelper.Translate("{StripPrintoutTaskGwpApprovedYes}") : LocalizationHelper.Translate("{StripPrintoutTaskGwpApprovedNo}");
				}

				return ValueNotAvailable;
			}
		}

		public string MinWeigh
		{
			get
			{
				// Follows the same pattern as GwpApproved: true means below the minimum weight,
				// false means above it, and null or a task without results gives
				// ValueNotAvailable.
				var hasBelowMinWeighValue = Task as IWeighingTaskWithResults;
				if (hasBelowMinWeighValue != null && hasBelowMinWeighValue.BelowMinWeigh != null)
					return hasBelowMinWeighValue.BelowMinWeigh.Value ? LocalizationHelper.Translate("{StripPrintoutTaskMinWeighBelow}") : LocalizationHelper.Translate("{StripPrintoutTaskMinWeighAbove}");

				return ValueNotAvailable;
			}
		}
	}
}
